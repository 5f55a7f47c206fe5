/*
 * Tracks the saved coin balance and draws three coin counters: the in-game counter, the post-game
 * result and the shop balance. handleEvent drives everything from the game flow. Coins tapped
 * during a round build up in currentGameCoins and are saved at GameOver. ExitGame works out the
 * round's gain against a snapshot taken at EnterGame. Money spent on a weapon in the shop is held
 * in the static spentMoney until the game starts. checkBalance reads the same static, so balance
 * checks take pending spending into account.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CoinModule : AbstractModule
{
	/// <summary>
	/// The left edge of the screen in scaled units plus 35, and 70 below the camera's top. It is
	/// set in Start and read by createGameCoins after a 1 s delay.
	/// </summary>
	public static Vector3 COINS_POSITION_INGAME	{ get; private set; }

	private T2DString		gameCoinText = null;
	private T2DString		resultCoinUIText = null;
	private T2DString		shopCoinUIText = null;
	
	/// <summary>
	/// The saved balance at the last snapshot. processResult subtracts it from the current balance
	/// to get the round's gain.
	/// </summary>
	private int				lastCoinsInResult = 0;
	private int				lastCoinsInShop = 0;
	private int				newCoins = 0;
	private int				currentGameCoins = 0;
	
	/// <summary>
	/// Static and shared with checkBalance. It holds the shop spending that has not yet been
	/// deducted from "Coins".
	/// </summary>
	private static int		spentMoney = 0;
	
	private bool lastGameFinishedProperly = false;
	
	public override void Awake()
	{	
		base.Awake();
		
		lastCoinsInResult = SaveManager.loadValueInt("Coins");
		lastCoinsInShop = SaveManager.loadValueInt("Coins");
	}
	
	public void Start()
	{
		COINS_POSITION_INGAME = new Vector3(-Screen.width * 0.5f * Lantalin.screenInverseScaleFactor + 35, 
			Camera.main.orthographicSize - 70f, 0);
	}
	
	public override void handleEvent(PEventObject thisEvent)
	{
		switch(thisEvent.m_event)
		{
		case PEvent.ExitMenu:
		{
			spentMoney = 0;
			StopAllCoroutines();
			removeResult();
			break;
		}
		case PEvent.EnterShop:
		{
			spentMoney = 0;
			createShop();
			break;
		}
		case PEvent.ExitShop:
		{
			removeShop();
			break;
		}
		case PEvent.BoughtItem:
		{
			var intPEvenObject = (IntPEventObject)thisEvent;
			coinsSpent(intPEvenObject.m_int);
			updateShop(SaveManager.loadValueInt("Coins"));
			break;
		}
		case PEvent.EnterGame:
		{
			lastGameFinishedProperly = false;
			
			// Passes the pending weapon cost on, so the SpentCoins case can deduct such amounts.
			// It is then reset so later balance checks see the plain saved total.
			Lantalin.dispatchEvent(new IntPEventObject(PEvent.SpentCoins, spentMoney));
			
			spentMoney = 0;
			
			lastCoinsInShop = SaveManager.loadValueInt("Coins");
			lastCoinsInResult = SaveManager.loadValueInt("Coins");
			break;
		}
		case PEvent.GameOver:
		{
			// Coins tapped during the round are only stored here; before this they exist only in
			// currentGameCoins.
			SaveManager.addToValue("Coins", currentGameCoins);
			SaveManager.addToValue("TotalCoins", currentGameCoins);
			
			lastGameFinishedProperly = true;
			
			break;
		}
		case PEvent.ExitGame:
		{
			StopAllCoroutines();
			StartCoroutine(exitIngame());
			// Example: "Coins" is 500 at EnterGame and the round earned 120. processResult saves
			// 120 as "LastCoins" and dispatches it with the weapon name, but only if GameOver ran
			// first.
			processResult();
			break;
		}
		case PEvent.CoinsReceived:
		{
			var cpeo = (CoinPEventObject)thisEvent;
			
			// Tapped coins only move the in-game counter. Purchased coins are saved after the
			// snapshot is moved, so they do not count as round gain. Any other coins are saved
			// directly.
			if (cpeo.tappedCoin)	addCoins(cpeo.coinCount);
			
			if (cpeo.purchasedCoins) {
				lastCoinsInResult = SaveManager.loadValueInt("Coins");
				SaveManager.addToValue("Coins", cpeo.coinCount);
			}
			else if (!cpeo.tappedCoin) {
				SaveManager.addToValue("Coins", cpeo.coinCount);
			}
			
			updateShop(SaveManager.loadValueInt("Coins"));
			
			break;
		}
		case PEvent.ActivateWeapon:
		{
			var intPEvenObject = (IntPEventObject)thisEvent;

			spentMoney = intPEvenObject.m_int;
			// The shop shows the balance minus the pending weapon cost, while "Coins" itself is
			// unchanged until the next EnterGame.
			updateShop(SaveManager.loadValueInt("Coins") - spentMoney);
			break;
		}
		case PEvent.SpentCoins:
		{
			var intPEvenObject = (IntPEventObject)thisEvent;
			
			coinsSpent(intPEvenObject.m_int);
			break;
		}
		case PEvent.StartUpdatingCoins:
		{
			StopAllCoroutines();
			StartCoroutine(fanfareIn(SaveManager.loadValueInt("LastCoins")));
			break;
		}
		case PEvent.StopUpdatingCoins:
		{
			StopAllCoroutines();
			StartCoroutine(fanfareOut());
			break;
		}
		case PEvent.ResetApplication:
		{
			lastCoinsInResult = 0;
			break;
		}
		case PEvent.ResultLoop:
		{
			StopAllCoroutines();
			
			var messagePEventObject = (MessagePEventObject)thisEvent;
			
			if(messagePEventObject.m_message == "Coins")
			{
				StartCoroutine(resultIn(SaveManager.loadValueInt("LastCoins")));
			}
			else if(messagePEventObject.m_message == "Score")
			{
				resultOut();
			}
			
			break;
		}
		case PEvent.StartCountdown:
		{
			currentGameCoins = 0;
			
			StopAllCoroutines();
			StartCoroutine(createGameCoins());
			break;
		}
		case PEvent.ScreenDragStarted:
		{
			StopAllCoroutines();
			removeResult();
			break;
		}
		}
	}
	
	public static bool checkBalance(int prize)
	{
		// Example: prize 100, "Coins" 250 and spentMoney 200 gives 100 <= 50, which is false.
		if(prize <= SaveManager.loadValueInt("Coins") - spentMoney)
		{
			return true;
		}

		return false;
	}
	
	private void addCoins(int _addition)
	{
		if(gameCoinText == null)
		{
			return;
		}

		currentGameCoins += _addition;
		
		gameCoinText.StopAllCoroutines();
		// Rolls from the old total to the new one. It stops first so the roll does not overlap a
		// roll still running from a previous tap.
		gameCoinText.rollNumber(currentGameCoins - _addition, currentGameCoins, 2, "$", false, PEvent.None);
	}
	
	private void processResult()
	{
		newCoins = SaveManager.loadValueInt("Coins") - lastCoinsInResult;

		if(lastGameFinishedProperly)
		{
			string weaponName = SaveManager.loadValueString("WeaponName");
			Lantalin.dispatchEvent(new PostGamePEventObject(PEvent.NewCoins, newCoins, weaponName));
		}
		
		if(newCoins >= Constants.RICH_VALUE)
		{
			Lantalin.dispatchEvent(new IntPEventObject(PEvent.FanfareParameter, Constants.FANFARE_INT_COINS));
		}
		
		lastCoinsInResult = SaveManager.loadValueInt("Coins");
		
		SaveManager.saveValue("LastCoins", newCoins);
	}
	
	private void coinsSpent(int _amount)
	{
		// The balance is clamped at zero: with 30 coins, spending 50 saves 0 instead of -20.
		if (SaveManager.loadValueInt("Coins") - _amount <= 0) {
			SaveManager.saveValue("Coins", 0); 
		} else {
			SaveManager.subtractFromValue("Coins", _amount);
		}
	}
	
	private IEnumerator exitIngame()
	{
		// The counter is missing when the round is left before it was created; the fade has 0.25 s
		// before the text is removed.
		if (gameCoinText != null) {
			gameCoinText.fadeOut();
		}
		
		yield return new WaitForSeconds(0.25f);
		
		removeGameCoins();
	}
	
	private IEnumerator createGameCoins()
	{
		yield return new WaitForSeconds(1f);
		
		removeGameCoins();
		
		gameCoinText = T2DString.createString<T2DString>("$0", COINS_POSITION_INGAME, 0.4f,
				FAlign.LEFT, FAlign.TOP, FontColor.Gold);
		gameCoinText.bounceOnceFast();
	}
	
	private void removeGameCoins()
	{
		T2D.safeDestroy<T2DString>(ref gameCoinText);
	}
	
	private void createResult(int _result)
	{
		removeResult();
		
		resultCoinUIText = T2DString.createString<T2DString>("$" + _result.ToString(), new Vector3(330, -15f, 0),
			0.65f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
		
		T2DContainer.registerContainerListener(resultCoinUIText);
	}
	
	private void removeResult()
	{
		T2D.safeDestroy<T2DString>(ref resultCoinUIText);
	}
	
	private IEnumerator resultIn(int _result)
	{
		yield return new WaitForSeconds(0.5f);
		
		// Reuses an existing result text and only creates one if none is shown.
		if(resultCoinUIText == null)
		{
			createResult(_result);
		}

		resultCoinUIText.fadeIn();

		yield return new WaitForSeconds(3);
		
		// After 3 s on screen, hands the loop on with "Score", whose case here fades this text
		// out.
		Lantalin.dispatchEvent(new MessagePEventObject(PEvent.ResultLoop, "Score"));
	}
	
	private void resultOut()
	{
		if(resultCoinUIText != null)
		{
			resultCoinUIText.fadeOut();
		}
	}
	
	private IEnumerator fanfareIn(int _result)
	{
		resultCoinUIText = T2DString.createString<T2DString>("$" + _result, new Vector3(330, -15f, 0), 0.65f, 
			FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
		
		resultCoinUIText.slamInScreen();
		dispatchDelayedEvent(0.1f, new MessagePEventObject(PEvent.EffectAudio, "SlamInScreen"));
		yield return new WaitForSeconds(0.5f);
		resultCoinUIText.bounceOnceFast();
		
		// Once the slam and bounce are done, it asks for the fade-out, which fanfareOut performs
		// after 1 s.
		Lantalin.dispatchEvent(new PEventObject(PEvent.StopUpdatingCoins));
	}
	
	private IEnumerator fanfareOut()
	{
		yield return new WaitForSeconds(1f);
		
		resultCoinUIText.fadeOut();
		
		yield return new WaitForSeconds(0.25f);
		
		removeResult();
	}
	
	private void createShop()
	{
		T2D.safeDestroy<T2DString>(ref shopCoinUIText);
		
		shopCoinUIText = T2DString.createString<T2DString>(lastCoinsInShop.ToString(), new Vector3(Screen.width * 0.5f * Lantalin.screenInverseScaleFactor - 95f,
			Camera.main.orthographicSize - 35f, 0), 0.8f, FAlign.RIGHT, FAlign.CENTER, FontColor.Gold);
		
		updateShop(SaveManager.loadValueInt("Coins"));
	}
	
	private void removeShop()
	{
		T2D.safeDestroy<T2DString>(ref shopCoinUIText);
	}
	
	private void updateShop(int _newCoins)
	{
		if(shopCoinUIText == null)
		{
			return;
		}
		
		shopCoinUIText.setText(_newCoins.ToString());
		shopCoinUIText.StopAllCoroutines();
		// The roll step is one tenth of the change, using integer division: 500 to 380 gives 12.
		// lastCoinsInShop is then moved forward for the next roll.
		shopCoinUIText.rollNumber(lastCoinsInShop, _newCoins, Mathf.Abs(_newCoins - lastCoinsInShop) / 10, null, true, PEvent.None);
		lastCoinsInShop = _newCoins;
	}
}
