/*
 * Runs the in-app coin shop against the Amazon IAP plugin: it subscribes to the plugin's
 * callbacks, asks for product data and the user id on wake and on resume, and turns game events
 * into store UI and purchase requests. Shop events build the open-store button, the coin counter
 * and the coin doubler, while OpenStoreKit builds three coin platforms, price labels and a close
 * button in a timed coroutine. A BuyStoreItem event maps a 1-based item number to a SKU and starts
 * a purchase, and the success callback maps that SKU back to coins or the doubler flag and
 * broadcasts the result. In release builds store UI appears only once the user id and all four
 * products are loaded; debug builds skip that gate and fake purchases.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class StoreKitAmazonModule : AbstractModule {

	//int coin count
	private readonly int[] COIN_COUNTS = new int[]{2000,20000,50000};
	
	/// <summary>
	/// SKUs requested from the store; a BuyStoreItem number minus one indexes this array, so
	/// platform 1 buys 10071 and the doubler's number 4 buys 10074.
	/// </summary>
	private static string[] productIDArray = new string[]{"10071","10072","10073","10074"};

	//products from store loaded to game
	private List<AmazonItem> loadedProducts;
	
	//retry amount for loading products if failed
	private const int PRODUCT_LIST_RETRY_MAX_AMOUNT = 4;
	
	private int productListRequestRetriesRemaining = PRODUCT_LIST_RETRY_MAX_AMOUNT;
	
	//user id
	public static String userId = null;
	
	//open storekit button
	private T2DEventButton openStoreKitButton;
	/// <summary>
	/// Left edge of the main counter background, saved once in showContainer; updaTeBgSizes lays
	/// the middle and end pieces out leftwards from this point.
	/// </summary>
	Vector3 scalableBackroundPositionBase;
	T2DSprite openStoreKitBg;
	T2DSprite openStoreKitBg2;
	T2DSprite openStoreKitBg3;
	T2DString coinSign;
	
	//coin double
	private T2DEventButton coinDoublerButton;
	private T2DString   coinDoublerText;
	private T2DSprite   coinDoublerBg;
	
	//store kit stuff
	private GameObject	 storeKitItem1,storeKitItem2,storeKitItem3;
	private T2DSprite    shopContainer;
	private T2DString    labelText1,labelText2,labelText3;
	private T2DEventButton closeButton;
	private T2DString titleText;
	private T2DSprite   sale25Stamp,sale50Stamp;
	
	/// <summary>
	/// True while the coin-pack panel is open; store failures use it to choose between dispatching
	/// CloseStoreKit and closing the whole shop.
	/// </summary>
	private bool inStorekit = false;
	
	
	
	/// <summary>
	/// Handlers are bound before the requests are sent, so the responses have somewhere to go
	/// however soon they arrive.
	/// </summary>
	public override void Awake() {
		base.Awake();
		bindStoreKitEvents();
		AmazonIAP.initiateItemDataRequest (productIDArray);
		AmazonIAP.initiateGetUserIdRequest();
	}
	
	public override void OnDestroy()
	{	
		unbindStoreKitEvents();
		base.OnDestroy();
	}
	
	/// <summary>
	/// On resume the cached products and user id are dropped and both requests are sent again, so
	/// the shop gates stay closed until fresh answers arrive.
	/// </summary>
	private void OnApplicationPause(bool paused) {
		if (!paused) {
			loadedProducts = null;
			userId = null;
			AmazonIAP.initiateItemDataRequest (productIDArray);
			AmazonIAP.initiateGetUserIdRequest();
		}
	}
	
	public override void handleEvent (PEventObject thisEvent)
	{
		switch(thisEvent.m_event) {
			case PEvent.RestorePurchases:
				break;
			case PEvent.EnterMenu:
				// Entering the menu sends the requests again when anything is missing or
				// incomplete, e.g. only 3 of 4 products loaded; debug builds never do, and fake
				// their purchases instead.
				if (userId == null || loadedProducts == null || loadedProducts.Count != productIDArray.Length) {
					if (!Debug.isDebugBuild) {
						AmazonIAP.initiateItemDataRequest (productIDArray);
						AmazonIAP.initiateGetUserIdRequest();
					}
				}
				break;
			//CREATE OPEN STORE BUTTON
			case PEvent.EnterShop:
				showOpenStoreKitButton();
				showCoinDoublerButton();
				break;
			//CREATE STORE KIT
			case PEvent.OpenStoreKit:
				// The flag is set before the coroutine starts, so a failure callback during the
				// staggered build dispatches CloseStoreKit rather than closing the whole shop.
				inStorekit = true;
				StartCoroutine(showStoreKit());
				break;
			case PEvent.BuyCoinDoubler:
				Lantalin.dispatchEvent(new IntPEventObject(PEvent.BuyStoreItem,4));
				break;
			case PEvent.CloseStoreKit:
				inStorekit = false;
				// Stops a showStoreKit that is still running, so it cannot add items after the
				// hide has run.
				StopAllCoroutines();
				StartCoroutine(hideStoreKit());
				break;
			case PEvent.ExitShop:
				inStorekit = false;
				closeStore();
				break;
			case PEvent.BuyStoreItem:
				// Event numbers are 1-based: platform 1 gives index 0 and the doubler's 4 gives
				// index 3; zero or less is ignored.
				IntPEventObject o = (IntPEventObject)thisEvent;
				int _itemIndex = o.m_int-1;
				if(_itemIndex < 0)
				{
					return;
				}
				Debug.Log("try to buy item "+_itemIndex+"  "+(loadedProducts != null)+" "+(userId != null));
				// A real purchase needs the user id, the product list and an index inside that
				// list; the result arrives later through purchaseSuccessful or the failure
				// handlers.
				if (loadedProducts != null && userId != null && _itemIndex < loadedProducts.Count) {
					AmazonIAP.initiatePurchaseRequest(productIDArray [_itemIndex]);
				}
				   else {
					// In debug builds a receipt carrying the chosen SKU is built locally and
					// passed straight to purchaseSuccessful, granting the item without the store.
					if (Debug.isDebugBuild) {
						var fakeText = new Hashtable();
				
						fakeText.Add("sku", productIDArray [_itemIndex]);
						fakeText.Add("type", "typeValue");
						fakeText.Add("token", "token");
				
						var fakeReceipt = new AmazonReceipt(fakeText);
						purchaseSuccessful (fakeReceipt);
					}
				}
				break;
			
			case PEvent.CoinsReceived:
				if( Lantalin.instance.state == LantalinState.Shop)
				{
					CoinPEventObject coinEvent = (CoinPEventObject) thisEvent;
					// Only coins gained by purchase while in the shop resize the counter
					// background, since the digit count may have grown.
					if(coinEvent.purchasedCoins == true)
					{
						updaTeBgSizes();
					}
				}
				break;
			//SIGNAL THAT WE DON'T HAVE ENOUGH MONEY
			case PEvent.NoCoins:
				if(openStoreKitButton != null)
				{
					openStoreKitButton.StopAllCoroutines();
					openStoreKitButton.pulseOut(4,0.25f);
				}
				break;
			default:
				break;
		}
	}
	
	private void showOpenStoreKitButton() {
		// In release builds the button appears only when the user id is known and all four
		// products are loaded; debug builds fall through regardless.
		if (userId == null || loadedProducts == null || loadedProducts.Count != productIDArray.Length) {
			if (!Debug.isDebugBuild) {
				return;
			}
		}
		
		showContainer ();

		Vector3 pos = new Vector3(Screen.width*0.5f * Lantalin.screenInverseScaleFactor - 47f, Camera.main.orthographicSize - 52f, 0);
		
		// Created once; later EnterShop events keep the existing button, and closeStore destroys
		// it so the next visit builds it again.
		if(openStoreKitButton == null)
		{
			openStoreKitButton = this.gameObject.AddComponent<T2DEventButton>();
			openStoreKitButton.setEvent(new PEventObject(PEvent.OpenStoreKit));
			openStoreKitButton.setEntity(T2DSpriteFrames.getFrame(48));
    		openStoreKitButton.setPosition(pos);
			openStoreKitButton.setCooldownTime(1.5f);
			openStoreKitButton.tweenIn();
			openStoreKitButton.setTouchMultiplier(6);
		}
	}
	
	private void showContainer()
	{
		Vector3 pos = new Vector3(Screen.width*0.5f * Lantalin.screenInverseScaleFactor - 60f, Camera.main.orthographicSize - 52f, 0);
		
		// The three background pieces and the $ sign are built together here, but placed by
		// updaTeBgSizes relative to the left edge worked out below.
		if(openStoreKitBg == null)
		{
			openStoreKitBg = T2D.createSprite(T2DSpriteFrames.getFrame(51), Vector3.zero, 0);
			
			Vector3 scalablePos = pos;
			openStoreKitBg.setPosition(scalablePos);
			openStoreKitBg.setScale(1.15f);
			
			openStoreKitBg2 = T2D.createSprite(T2DSpriteFrames.getFrame(50), Vector3.zero, 0);
			openStoreKitBg2.setScale(1.15f);
			scalablePos.x -=  openStoreKitBg.getWidth()/2;

			scalableBackroundPositionBase = scalablePos;
			
			coinSign = T2DString.createString<T2DString>( "$", Vector3.zero, 0.8f, FAlign.CENTER, FAlign.BOTTOM, FontColor.Gold );

			openStoreKitBg3 = T2D.createSprite(T2DSpriteFrames.getFrame(52), Vector3.zero, 0);
			openStoreKitBg3.setScale(1.15f);

			updaTeBgSizes();
		}
		
	}

	void updaTeBgSizes()
	{
		if(openStoreKitBg != null)
		{

			string coinText  = SaveManager.loadValueInt("Coins").ToString();

			// The middle piece is 35 wide per digit, e.g. 12500 coins give 5 digits and width 175;
			// it is centred half its width left of the base, the end piece sits further left by
			// half of each, and the $ sign is nudged 7 right and 5 down from the end piece.
			Vector3 pos = scalableBackroundPositionBase;

			openStoreKitBg2.setDimensions(35*coinText.Length, 51);

			pos.x -= openStoreKitBg2.getRawWidth()/2f;
			openStoreKitBg2.setPosition(pos);
			pos.x -= openStoreKitBg2.getRawWidth()/2f;
			pos.x -= openStoreKitBg3.getRawWidth()/2f;
			
			openStoreKitBg3.setPosition(pos);

			pos.x += 7;
			pos.y -= 5;
			coinSign.setPosition(pos);

		}
	}
	
	private void showCoinDoublerButton() {
		if (userId == null || loadedProducts == null || loadedProducts.Count != productIDArray.Length) {
			if (!Debug.isDebugBuild) {
				return;
			}
		}
		
		
		// Once the saved flag shows the doubler is owned, neither its button nor its label is
		// shown.
		if(SaveManager.loadValueBool("Coindoubler") == true)
		{
			return;
		}
		
		// The label is created on every call, while the button and background are created only
		// when absent.
		coinDoublerText = T2DString.createString<T2DString>("$", new Vector3(-Screen.width*0.5f * Lantalin.screenInverseScaleFactor + 168f, Camera.main.orthographicSize - 35f, 0), 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
		coinDoublerText.tweenIn();
		
		
		if(coinDoublerButton == null)
		{
			coinDoublerButton = this.gameObject.AddComponent<T2DEventButton>();
			coinDoublerButton.setEvent(new PEventObject(PEvent.BuyCoinDoubler));
			coinDoublerButton.setEntity(T2DSpriteFrames.getFrame(47));
    		coinDoublerButton.setPosition(new Vector3(-Screen.width*0.5f * Lantalin.screenInverseScaleFactor + 70f, Camera.main.orthographicSize - 52f, 0));
			coinDoublerButton.setCooldownTime(1.5f);
			coinDoublerButton.tweenIn();
			coinDoublerButton.setTouchMultiplier(5);

		}
		
		if(coinDoublerBg == null)
		{
			coinDoublerBg = T2D.createSprite(T2DSpriteFrames.getFrame(49), Vector3.zero, 0);
			coinDoublerBg.setPosition(new Vector3(-Screen.width*0.5f * Lantalin.screenInverseScaleFactor + 105f, Camera.main.orthographicSize - 52f, 0));
			coinDoublerBg.setScale(1.15f);
			coinDoublerBg.tweenIn();
		}
		
	}
	
	private void hideCoinDoubler() {
		T2D.safeDestroy<T2DString>(ref coinDoublerText);
		T2D.safeDestroy<T2DEventButton>(ref coinDoublerButton);
		T2D.safeDestroy<T2DSprite>(ref coinDoublerBg);
	}
	
	private void hideCoinContainer() {
		T2D.safeDestroy<T2DSprite>(ref openStoreKitBg);
		T2D.safeDestroy<T2DSprite>(ref openStoreKitBg2);
		T2D.safeDestroy<T2DSprite>(ref openStoreKitBg3);
		T2D.safeDestroy<T2DString>(ref coinSign);
	}
	
	private void hideOpenStoreKitButton() {
		T2D.safeDestroy<T2DEventButton>(ref openStoreKitButton);
	}
	
	private IEnumerator hideStoreKit()
	{
		productListRequestRetriesRemaining = PRODUCT_LIST_RETRY_MAX_AMOUNT;
		T2D.safeDestroy<T2DEventButton>(ref closeButton);
	
		T3D.safeDestroy(ref storeKitItem1);
		T3D.safeDestroy(ref storeKitItem2);
		T3D.safeDestroy(ref storeKitItem3);
		
		T2D.safeDestroy<T2DString>(ref labelText1);
		T2D.safeDestroy<T2DString>(ref labelText2);
		T2D.safeDestroy<T2DString>(ref labelText3);
		T2D.safeDestroy<T2DString>(ref titleText);
		
		T2D.safeDestroy<T2DSprite>(ref sale25Stamp);
		T2D.safeDestroy<T2DSprite>(ref sale50Stamp);
		
		// Content goes first; the container then has 0.1 s before its exit tween starts and
		// another 0.1 s before it is destroyed.
		yield return new WaitForSeconds(0.1f);
		
		if(shopContainer != null)
		{
			shopContainer.tweenOutPosition();
		}
		
		yield return new WaitForSeconds(0.1f);
		
		T2D.safeDestroy<T2DSprite>(ref shopContainer);
	}
	
	private IEnumerator showStoreKit()
	{
		// Platforms appear 0.075 s apart, the container tweens in after a further 0.25 s, and the
		// labels follow 0.1 s after that.
		showStoreKitItem(ref storeKitItem1,1);
		
		yield return new WaitForSeconds(0.075f);
		
		showStoreKitItem(ref storeKitItem2,2);
		
		yield return new WaitForSeconds(0.075f);
		
		showStoreKitItem(ref storeKitItem3,3);
		
		yield return new WaitForSeconds(0.25f);
		
		if(shopContainer == null)
		{
			shopContainer = T2D.createSprite(T2DSpriteFrames.getFrame(20), ShopModule.POSITION_SHOP_CONTAINER, 0);
			shopContainer.tweenInPosition();
		}
		
		yield return new WaitForSeconds(0.1f);
		
		// Real prices need every SKU loaded; only the first three are labelled, since the fourth
		// is the doubler with its own button.
		if(loadedProducts != null && loadedProducts.Count == productIDArray.Length)
		{
			String amountText1 = loadedProducts[0].price;

			String amountText2 = loadedProducts[1].price;

			String amountText3 = loadedProducts[2].price;
			
			showLabelText(ref labelText1,amountText1,1);
			showLabelText(ref labelText2,amountText2,2);
			showLabelText(ref labelText3,amountText3,3);
		}
		//ELSE WE USE FAKE PRICEZZZ
		else
		{
			// Without a complete product list, placeholder prices marked DEV are shown instead.
			showLabelText(ref labelText1,"1.99 DEV",1);
			showLabelText(ref labelText2,"4.99 DEV",2);
			showLabelText(ref labelText3,"29.99 DEV",3);
		}

		
		if(titleText == null)
		{
			titleText = T2DString.createString<T2DString>("Pick Coin Pack", new Vector3(0, 175, 0), 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
		}
		
		if(closeButton == null)
		{
			closeButton = this.gameObject.AddComponent<T2DEventButton>();
			closeButton.setEvent(new PEventObject(PEvent.CloseStoreKit));
			closeButton.setEntity(T2DSpriteFrames.getFrame(22));
    		closeButton.setPosition(new Vector3(0, -264, 0));
			closeButton.tweenIn();
		}
		
		createStamps();
	}
	
	private void showStoreKitItem(ref GameObject _entity, int _number)
	{
		if(_entity == null)
		{
			// Prefabs CoinPlatform1 to CoinPlatform3 are spaced 1.7 apart, so number 1 sits at x
			// -1.7, 2 at 0 and 3 at 1.7; tapping one dispatches BuyStoreItem with its number.
			_entity = T3D.instantiate("CoinPlatform"+_number, new Vector3(-3.4f + (_number*(1.7f)), 0.7f, 4));
			T3D.makeEventButton(_entity, new IntPEventObject(PEvent.BuyStoreItem, _number));
			T3D.makeRotating(_entity, new Vector3(0, 20, 0));
			T3D.makeFloating(_entity, new Vector3(0, 0.00075f, 0f), 0.75f);
		}
	}
	
	private void showLabelText(ref T2DString _entity, String _label, int _number)
	{
		if(_entity == null)
		{
			// Labels line up under the platforms at x -250, 0 and 250 for numbers 1 to 3.
			_entity = T2D.createString<T2DString>(_label, new Vector3(-500f + (250 * (_number)), -165f, 0), 0.4f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold, -1f);
		}
	}
	
	private void createStamps()
	{
		// Existing stamps are destroyed first, so opening the panel again replaces them rather
		// than adding a second pair.
		T2D.safeDestroy<T2DSprite>(ref sale25Stamp);
		T2D.safeDestroy<T2DSprite>(ref sale50Stamp);
		sale25Stamp = T2D.createSprite(T2DSpriteFrames.getFrame(41), new Vector3(95f,-160f,0f),-30f,100);
		sale50Stamp = T2D.createSprite(T2DSpriteFrames.getFrame(42), new Vector3(360f,-160f,0f),-30f,100);
	}
	


	
	private void bindStoreKitEvents()
	{
		AmazonIAPManager.onGetUserIdResponseEvent += onUserResponse;

		AmazonIAPManager.itemDataRequestFinishedEvent += productListReceived;
		AmazonIAPManager.itemDataRequestFailedEvent += productListFail;

        // purchaseCancelled and purchaseFailed both subscribe to the same failure event, so each
        // failure stops the activity indicator and also checks for an existing entitlement.
        AmazonIAPManager.purchaseFailedEvent += purchaseCancelled;
		AmazonIAPManager.purchaseFailedEvent += purchaseFailed;
		AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessful;

		AmazonIAPManager.purchaseUpdatesRequestFailedEvent += onPurchaceUpdatesFailed;
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += onPurchaceUpdates;
	}

	void onUserResponse(string message) {
		// The id is kept only if products have already arrived; an id that comes first, or an
		// empty one, clears userId and closes the store, so the gates stay shut until both answers
		// come in again.
		if (message != null && message != string.Empty && loadedProducts != null && loadedProducts.Count > 0) {
			userId = message;
		}
		else {
			userId = null;
			if (inStorekit) {
				Lantalin.dispatchEvent(new PEventObject(PEvent.CloseStoreKit));
			}
			else {
				closeStore();
			}
		}
	}

	void onPurchaceUpdatesFailed() {

	}
	
	void onPurchaceUpdates(List<string> strings, List<AmazonReceipt> receipts) {
		
	}
	
	private void unbindStoreKitEvents()
	{
		AmazonIAPManager.onGetUserIdResponseEvent -= onUserResponse;
		AmazonIAPManager.itemDataRequestFinishedEvent -= productListReceived;
		AmazonIAPManager.itemDataRequestFailedEvent -= productListFail;

		AmazonIAPManager.purchaseFailedEvent -= purchaseCancelled;
		AmazonIAPManager.purchaseFailedEvent -= purchaseFailed;
		AmazonIAPManager.purchaseSuccessfulEvent -= purchaseSuccessful;

		AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= onPurchaceUpdatesFailed;
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= onPurchaceUpdates;
	}
	
	/// <summary>
	/// A failed product request closes just the panel when it is open, and otherwise the whole shop
	/// UI.
	/// </summary>
	private void productListFail() {
		if (inStorekit) {
			Lantalin.dispatchEvent (new PEventObject (PEvent.CloseStoreKit));
		} else {
			closeStore();
		}
	}
	
	/// <summary>
	/// Tears down all store UI; coroutines are stopped first so a panel still being built does not
	/// reappear after hideStoreKit.
	/// </summary>
	private void closeStore() {
		StopAllCoroutines();
		StartCoroutine(hideStoreKit());
		hideOpenStoreKitButton();
		hideCoinDoubler();
		hideCoinContainer();
	}
	
	private void productListReceived(List<string> something, List<AmazonItem> _productList)
	{
		Debug.Log("****************************************************** RECEIVED + "+_productList.Count + " ****************************************************** ");
		// Replaces the cached list as given; other methods compare its count against the four SKUs
		// before using prices or buying.
		loadedProducts = _productList;
	}
	
	private void purchaseCancelled(string _message) {
		UIKit.StopUIActivityIndicatorView();
	}
	
	private void purchaseFailed(string _error)
	{	
		string errorString = _error;
		
		
		if(errorString == null)
		{
			errorString = " NULL";
		}
		
		//CHECK IF WE ALREADY OWN DOUBLER
		if(_error == "Already Entitled")
		{
			// An Already Entitled error counts as owning the doubler: it is hidden, the flag is
			// saved and PurchasedStoreItem 3 is dispatched, just as after a successful 10074
			// purchase.
			hideCoinDoubler();
			SaveManager.saveValue("Coindoubler", true);
			Lantalin.dispatchEvent (new IntPEventObject (PEvent.PurchasedStoreItem, 3));
			return;
		}

	}
	
	private void purchaseSuccessful(AmazonReceipt _transaction)
	{
		// Each coin SKU grants its COIN_COUNTS entry, reports its 0-based item index and spawns
		// the CoinRain effect; 10074 saves the doubler flag instead, and an unknown SKU raises an
		// alert that shows only on iOS.
		switch(_transaction.sku) 
		{
			case "10071":		
				Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, COIN_COUNTS[0], false, true));
				Lantalin.dispatchEvent(new IntPEventObject(PEvent.PurchasedStoreItem, 0));
				T3D.instantiate("CoinRain");
				break;
			case "10072":		
				Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, COIN_COUNTS[1], false, true));
				Lantalin.dispatchEvent(new IntPEventObject(PEvent.PurchasedStoreItem, 1));
				T3D.instantiate("CoinRain");
				break;
			case "10073":		
				Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, COIN_COUNTS[2], false, true));
				Lantalin.dispatchEvent(new IntPEventObject(PEvent.PurchasedStoreItem, 2));
				T3D.instantiate("CoinRain");
				break;
			case "10074":
				hideCoinDoubler();
				SaveManager.saveValue("Coindoubler", true);
				Lantalin.dispatchEvent(new IntPEventObject(PEvent.PurchasedStoreItem, 3));
				break;
			default:
				UIKit.alertView("Purchase error!", "Product not found.", "OK");
			break;
		}
		
	}	

}
