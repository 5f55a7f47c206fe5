/*
 * Runs Chartboost interstitials on Android and a delayed "clippy" prompt that leads to a rewarded
 * ad. Awake initialises the SDK. Start caches the CoinGuy ad and, from the second launch on, a
 * one-time start-up ad. Menu events decide when the prompt may appear. Any drag, game entry or
 * menu exit removes the prompt and stops its pending coroutine. Watching the ad sends a
 * notification whose callback grants the coin reward.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ChartboostModuleAndroid : AbstractModule
{	
	private const string CHARTBOOST_APPID = "YOUR_CHARTBOOST_APP_ID";
	
	private const string CHARTBOOST_SIGNATURE = "YOUR_CHARTBOOST_APP_SIGNATURE";
	
	private const string AD_CATEGORY_COINGUY = "CoinGuy";
	
	private const string AD_CATEGORY_STARTUP = "BootUp";
	
	/// <summary>
	/// Set on EnterGame, cleared by an achievement or once a prompt is scheduled, so at most one
	/// prompt follows each game.
	/// </summary>
	private bool mayShowCoinGuy;
	
	private GameObject clippyObject;

	public override void Awake()
	{
		base.Awake();
		
		ChartboostAndroid.init(CHARTBOOST_APPID, CHARTBOOST_SIGNATURE, true);
		
		mayShowCoinGuy= false;
	}

	public void Start()
	{
		cacheOneInterstitial(AD_CATEGORY_COINGUY);

		// The first launch finds the flag unset and only stores true, so the start-up ad is first
		// tried on the next launch.
		if (SaveManager.loadValueBool("showStartUpAdd")) {
			prepareOneTimeStartUpInterstitial();
		} else {
			SaveManager.saveValue("showStartUpAdd", true);
		}
	}
	
	private void prepareOneTimeStartUpInterstitial()
	{
		// Removing the handler before adding it keeps it from being subscribed twice when this
		// runs again.
		ChartboostAndroidManager.didCacheInterstitialEvent -= showStartUpInterstitial;
		ChartboostAndroidManager.didCacheInterstitialEvent += showStartUpInterstitial;
		
		if (ChartboostAndroid.hasCachedInterstitial(AD_CATEGORY_STARTUP)) {
			// If the ad is already cached, it is shown at once; otherwise the cache event later
			// calls the same handler.
			showStartUpInterstitial(AD_CATEGORY_STARTUP);
		} else {
			cacheOneInterstitial(AD_CATEGORY_STARTUP);
		}
	}
	
	private void showStartUpInterstitial(string _categoryName = "")
	{
		// Only the start-up category triggers it, and the handler unsubscribes itself, so the ad
		// is shown once per preparation.
		if (_categoryName == AD_CATEGORY_STARTUP) {
			ChartboostAndroidManager.didCacheInterstitialEvent -= showStartUpInterstitial;
			ChartboostAndroid.showInterstitial(AD_CATEGORY_STARTUP);
		}
	}
	
	private void cancelStartUpInterstitial()
	{
		ChartboostAndroidManager.didCacheInterstitialEvent -= showStartUpInterstitial;
	}
	
	public override void handleEvent(PEventObject _thisEvent)
	{
		switch(_thisEvent.m_event)
		{
		case PEvent.OpenMoreGames:
		{
			openMoreGamesView();
			break;
		}
		case PEvent.OpenAdvert:
		{
			showAndReloadInterstitial(AD_CATEGORY_COINGUY);
			
			hideClippy();
			break;
		}
		case PEvent.EnterGame:
		{
			mayShowCoinGuy = true;
			
			hideClippy();
			break;
		}
		case PEvent.CompletedAchievement: {
			
			mayShowCoinGuy = false;
				
			break;
		}
		case PEvent.EnterMenu:
		{	
			if (!ChartboostAndroid.hasCachedInterstitial(AD_CATEGORY_COINGUY)) {
				cacheOneInterstitial(AD_CATEGORY_COINGUY);
			}
			
			// Example: with RoundCount 6 and a cached ad, the prompt appears after 2 s. With
			// RoundCount 7, nothing appears and the flag stays set for the next menu entry. In the
			// editor, the cache check is skipped.
			if (mayShowCoinGuy == true) {
				if (ChartboostAndroid.hasCachedInterstitial(AD_CATEGORY_COINGUY) || Application.isEditor) {
					var roundCount = SaveManager.loadValueInt("RoundCount");
				    if ((roundCount % 3) == 0) {
						mayShowCoinGuy = false;
						StartCoroutine(showClippy(PEvent.OpenAdvert, "CoinManClippy", 2f));
					}
				}
			}
			break;
		}
		case PEvent.ExitMenu:
		{
			hideClippy();
			cancelStartUpInterstitial();
			StopAllCoroutines();
			break;
		}
		case PEvent.ScreenDragStarted:
		{
			hideClippy();
			break;
		}
		}
	}
	
	private void showAndReloadInterstitial(string _location)
	{
		ChartboostAndroid.showInterstitial(_location);
		
		var RewardValue = Constants.REWARD_AMOUNT_FROM_AD;
		var notificationMessage = "THANKS!\n" + "$" + RewardValue + " BONUS";
		// The reward is not granted here; rewardFromAdCallback runs only when the notification
		// invokes its callback.
		Lantalin.dispatchEvent(new NotificationPEventObject(PEvent.SendNotification, notificationMessage, false, rewardFromAdCallback));
		
		// The category is re-cached straight after showing, so the next show has an ad ready.
		if (ChartboostAndroid.hasCachedInterstitial(_location) == false) {
			ChartboostAndroid.cacheInterstitial(_location);
		}
	}
	
	private void rewardFromAdCallback() {
		Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, Constants.REWARD_AMOUNT_FROM_AD, false, false));
		T3D.instantiate("CoinRain");
	}
	
	private void cacheOneInterstitial(string _locationTheAdIsCalledFrom = null)
	{
		ChartboostAndroid.cacheInterstitial(_locationTheAdIsCalledFrom);
	}
	
	private void cacheMoreApps()
	{
		// Uses the same unsubscribe-then-subscribe pattern, so repeated calls leave one handler
		// attached.
		ChartboostAndroidManager.didCacheMoreAppsEvent -= loadMoreAppsSucceeded;
		ChartboostAndroidManager.didCacheMoreAppsEvent += loadMoreAppsSucceeded;
		ChartboostAndroid.cacheMoreApps();
	}
	
	private void loadMoreAppsFailed()
	{
		ChartboostAndroidManager.didCacheMoreAppsEvent -= loadMoreAppsSucceeded;
	}
	
	private void loadMoreAppsSucceeded()
	{
		ChartboostAndroidManager.didCacheMoreAppsEvent -= loadMoreAppsSucceeded;
	}
	
	private void openMoreGamesView()
	{
		ChartboostAndroid.showInterstitial(AD_CATEGORY_COINGUY);
	}
	
	private void hideClippy()
	{
		// Stopping all coroutines also cancels a showClippy that is still waiting out its delay.
		StopAllCoroutines();
		T3D.safeDestroy(ref clippyObject);
	}
	
	/// <summary>
	/// Waits _delay seconds and then creates the prompt, which sends _clippyTouchAction when
	/// touched.
	/// </summary>
	private IEnumerator showClippy(PEvent _clippyTouchAction, string _clippyMaterialName, float _delay = 5f)
	{
		yield return new WaitForSeconds(_delay);
		
		var pEventObject = new PEventObject(_clippyTouchAction);
		createClippyObject(pEventObject, _clippyMaterialName);
	}
	
	
	private void createClippyObject(PEventObject _pEventObject, string _materialName)
	{
		if(clippyObject == null)
		{
			// The prefab is always "CoinManClippy". Viewport (0.415, 0.015) at depth 4 puts it
			// near the bottom centre of the 3D camera's view.
			clippyObject = T3D.instantiate("CoinManClippy", GameObject.Find("Main Camera 3D").camera.ViewportToWorldPoint(new Vector3(0.415f, 0.015f, 4)));
			clippyObject.BroadcastMessage("setEvent", _pEventObject, SendMessageOptions.DontRequireReceiver);
		}
		
		if(clippyObject != null)
		{
			// The material name only changes the look, and it is applied only if a material exists
			// under ClippyMaterial/.
			var material = Resources.Load("ClippyMaterial/" + _materialName) as Material;
			
			if(material != null)
			{
				clippyObject.BroadcastMessage("SetMaterial", material, SendMessageOptions.DontRequireReceiver);
			}
			
			clippyObject.BroadcastMessage("setEvent", _pEventObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
