/*
 * Runs the gear shop screen by reacting to events dispatched through Lantalin. Entering the shop
 * adds a back button after a short delay. After a longer delay it builds the tab buttons, the
 * weapons row, a title and a play button; on the first round a tutorial message plays first. The
 * shop is split into tab states, and changeState tears down the current tab's objects through
 * exitState before enterState builds the new tab and records it in currentState. Weapon and
 * upgrade taps arrive as indexes into weaponObjects and upgradeObjects, are checked against the
 * coin balance, and are saved through SaveManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GearShopModule : AbstractModule
{
	private T2DStateButton goButton;
	private T2DString titleText;

	public static readonly Vector3 POSITION_SHOP_CONTAINER = new Vector3(2f, -235, 0);

	private T2DString tutorialUIText; // Show only first time
	private T2DEventButton backButton;

	//Shop state
	public enum ShopState
	{
		weapons,
		levels,
		upgrades,
		notset
	}
	/// <summary>
	/// Starts as notset in Awake. Neither exitState nor enterState does any work for notset, so
	/// moving to or from it only clears the screen or records the state.
	/// </summary>
	private ShopState currentState;
	
	// Weapon and upgrade buttons
	private List<GearShopWeapon> weaponObjects;
	private List<GearShopUpgrade> upgradeObjects;
	/// <summary>
	/// The shop instantiates these prefabs in this order. The array index becomes each weapon's
	/// myIndex and is also the number saved under "WeaponLevels", so reordering them changes which
	/// weapon a save restores.
	/// </summary>
	private static readonly string[] weaponNames = { "UiBat", "UiGolfClub", "UiFireAxe", "UiKatana", "UiHammer", "UiLightBlade" };
	private static readonly string[] upgradeNames = { "UiCoffee", "UiDisco", "UiSuperSize", "UiFreeze" };

	// Level select buttons
	private List<GearShopSelectButton> tabButtons;
	private List<GameObject> levelCards;
	GearShopSelectButton weapons, upgrades, levels;

	public override void Awake()
	{
		weaponObjects = new List<GearShopWeapon>();
		// Writes 2 under the bat's save key on every Awake. GearShopWeapon strips "Ui" from
		// "UiBat" to get that key, treats any value above 0 as bought, and charges its activation
		// price when the value is above 1.
		SaveManager.saveValue("Bat", 2); // Selected by default
		base.Awake();
		currentState = ShopState.notset;
	}
	
	public override void handleEvent(PEventObject _thisEvent)
	{
		switch (_thisEvent.m_event)
		{
			// SHOP OPEN/CLOSE
			case PEvent.EnterShop:
			// On round 1, createTutorial shows its message for 2.5 s and then starts showShop
			// itself, so both paths end with the same UI. The back button coroutine runs in
			// parallel either way.
			if (SaveManager.loadValueInt("RoundCount") == 1)
			{
				StartCoroutine(createTutorial());
			} else
			{
				StartCoroutine(showShop());
			}
			StartCoroutine(createBackButton());

			break;

			case PEvent.ExitShop:
			// This runs before the coroutines are stopped and the UI is removed, while the tab
			// objects may still exist, so exitState can deselect the active tab and clear its
			// buttons.
			changeState(ShopState.notset);
			// Cancels any pending showShop, createTutorial or createBackButton, so none of them
			// can rebuild UI after it has been removed.
			StopAllCoroutines();
			StartCoroutine(removeShop());
			removeTutorial();
			removeBackButton();
			break;

			
			// START GAME - save current weapon
			case PEvent.EnterGame:
			// Saves 2 under the chosen weapon's name, so from now on that weapon's
			// getActivationPrize returns its activation price instead of 0.
			SaveManager.saveValue(SaveManager.loadValueString("WeaponName"), 2);
			break;


			case PEvent.OpenStoreKit:
			// currentState is left unchanged here. The later showShop call then passes through
			// exitState for the old tab, whose tab references removeTabs has already nulled.
			StopAllCoroutines();
			StartCoroutine(removeShop());
			setBackButtonEvent(new PEventObject(PEvent.BackToShop));
			break;

			case PEvent.CloseStoreKit:
			// Rebuilds the shop after showShop's 0.4 s delay and points the back button at the
			// menu again.
			StartCoroutine(showShop());
			setBackButtonEvent(new PEventObject(PEvent.BackToMenu));
			break;

			case PEvent.BackToMenu:
			Lantalin.dispatchEvent(new PEventObject(PEvent.DeActivateBuzz));
			Lantalin.instance.changeStateTo(LantalinState.Menu);
			break;
			
			case PEvent.BackToShop:
			// Re-dispatches CloseStoreKit so that returning from the store kit goes through the
			// same rebuild path.
			Lantalin.dispatchEvent(new PEventObject(PEvent.CloseStoreKit));
			break;
			
			case PEvent.WeaponSelectButtonPressed:
			var intEvent = (IntPEventObject)_thisEvent;
			onButtonPressed(intEvent.m_int);
			break;

			case PEvent.UpgradeButtonPressed:
			var bE = (IntPEventObject)_thisEvent;
			onUpgradePressed(bE.m_int);
			break;

			case PEvent.ShopStateChanged:
			var shopStateEvent = (ShopStatePEventObject)_thisEvent;
			// Ignores a tap on the tab that is already active, which would otherwise destroy and
			// recreate the same buttons.
			if (shopStateEvent.shopState != currentState)
			{
				changeState(shopStateEvent.shopState);
			}
			break;
			default:
			break;
		}
	}
	
	void setBackButtonEvent(PEventObject _event)
	{
		// The back button only exists once createBackButton's 0.25 s wait has passed. A call
		// before then is dropped, and createBackButton sets the menu event itself.
		if (backButton == null) return;
		backButton.setEvent(_event);
	}
	
	void changeState(ShopState _state)
	{
		exitState(currentState);
		enterState(_state);

	}

	void exitState(ShopState _state)
	{
		switch (_state)
		{
			case ShopState.weapons:
			removeRows();
			// The tab references can already be null, because removeTabs clears them when the
			// store kit opens, before the ExitShop state change runs.
			if (weapons != null) weapons.DeSelect();
			
			break;
			
			case ShopState.upgrades:
			if (upgrades != null) upgrades.DeSelect();
			removeUpgradeButtons();
			break;
			
			case ShopState.levels:
			removeLevels();
			if (levels != null) levels.DeSelect();
			break;
			
			default:
			break;
		}
	}

	void enterState(ShopState _state)
	{
		currentState = _state;
		
		switch (_state)
		{
			case ShopState.weapons:
				// The tab fields must already be set by createMenuButtons. showShop calls it just
				// before its changeState call, and ShopStateChanged events only come from those
				// tabs.
				weapons.Select();
				createWeaponButtons();
				updateTitleForTab("WEAPONS");
				break;				

			case ShopState.upgrades:
				updateTitleForTab("UPGRADES");
				upgrades.Select();
				createUpgradeButtons();
				break;

			case ShopState.levels:
				createLevelButtons();
				updateTitleForTab("COMING SOON");
				levels.Select();
				break;
			
			default:
			break;
		}
	}
	
	void removeBackButton ()
	{
		T2D.safeDestroy(ref backButton);
	}

	
			
	void removeRows()
	{
		// The list itself is kept, only emptied. This lets createWeaponButtons append a fresh set
		// whose list positions 0 to 5 match each weapon's myIndex.
		if (weaponObjects == null) return;
		for (int i = 0; i < weaponObjects.Count; i++)
		{
			if (weaponObjects[i] != null)
				GameObject.Destroy(weaponObjects[i].gameObject);
		}
		weaponObjects.Clear();
	}

	void removeUpgradeButtons()
	{
		if (upgradeObjects == null) return;
		for (int i = 0; i < upgradeObjects.Count; i++)
		{
			if (upgradeObjects[i] != null)
				GameObject.Destroy(upgradeObjects[i].gameObject);
		}
		upgradeObjects.Clear();
	}
	
	void removeLevels()
	{
		if (levelCards != null)
		{
			for (int i = 0; i < levelCards.Count; i++)
			{
				GameObject.Destroy(levelCards[i]);
			}
			
			levelCards.Clear();
		}
	}

	void removeTabs()
	{
		// The fields are nulled even when the list is empty. Later exitState calls rely on null
		// checks because of this.
		levels = null;
		weapons = null;
		upgrades = null;

		if (tabButtons == null) return;
		for (int i = 0; i < tabButtons.Count; i++)
		{
			if (tabButtons[i] != null)
				GameObject.Destroy(tabButtons[i].gameObject);
		}
		tabButtons.Clear();
	}
	
	// Changes GearShop title text to the selected tab's title
	void updateTitleForTab(string _title)
	{
		// The title is destroyed and recreated rather than having its text set, so tweenIn plays
		// again on every tab switch.
		T2D.safeDestroy(ref titleText);
		titleText = T2DString.createString<T2DString>(_title, new Vector3(0f, 300f, 0f), 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
		titleText.tweenIn();
	}
	
	
	IEnumerator createBackButton()
	{
		yield return new WaitForSeconds(0.25f);

		backButton = gameObject.AddComponent<T2DEventButton>();
		backButton.setEntity(T2DSpriteFrames.getFrame(T2DSpriteFrames.BackMiniButton));
		// Places the button at the left screen edge in 2D units plus 50. For example, a width of
		// 1024 with a scale factor of 1 gives x = -512 + 50 = -462.
		backButton.setPosition(new Vector3(-Screen.width * .5f * Lantalin.screenInverseScaleFactor + 50, 0f, 0f));
		backButton.setTouchMultiplier(2.5f);
		backButton.tweenIn();
		setBackButtonEvent(new PEventObject(PEvent.BackToMenu));
	}

	// Removes Shopping UI
	IEnumerator removeShop()
	{
		// Clears the objects of every tab without checking currentState, so any tab state is
		// covered.
		removeRows();
		removeTabs();
		removeUpgradeButtons();
		removeLevels();
		T2D.safeDestroy(ref goButton);
		T2D.safeDestroy(ref titleText);
		yield return new WaitForSeconds(.1f);
	}
	
	// Creates shopping UI
	IEnumerator showShop()
	{
		// The rows, tabs and title are created only after this 0.4 s wait, and ExitShop or
		// OpenStoreKit can cancel them during it.
		yield return new WaitForSeconds(.4f);
		createMenuButtons();
		changeState(ShopState.weapons);
		yield return new WaitForSeconds(.1f);
		if (titleText == null)
		{
			titleText = T2DString.createString<T2DString>("UPGRADE?", new Vector3(0f, 300f, 0f), 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
		}
		// The guard keeps at most one play button. removeShop destroys it, so each shop visit gets
		// a new one.
		if (goButton == null)
		{
			goButton = gameObject.AddComponent<T2DStateButton>();
			goButton.setStateTo(LantalinState.Game);
			goButton.setEntity(T2DSpriteFrames.getFrame(T2DSpriteFrames.PlayButton));
			// Mirrors the back button's placement: the right screen edge minus 80.
			goButton.setPosition(new Vector3(Screen.width * .5f * Lantalin.screenInverseScaleFactor - 80, 0f, 0f));
			goButton.tweenIn();
		}
	}
	

	// Creates a set of weapons to buy
	void createWeaponButtons()
	{
		// Six weapons, 0.28 apart, starting at x -0.77, so the last one sits at -0.77 + 5 × 0.28 =
		// 0.63.
		float _startPadding = 0.28f;
		Vector3 _position = new Vector3(-0.77f, 0.9f, 5f);

		for (int i = 0; i < weaponNames.Length; i++)
		{
			GearShopWeapon _weapon = T3D.instantiate(weaponNames[i], _position).GetComponent<GearShopWeapon>();
			weaponObjects.Add(_weapon);
			_weapon.myIndex = i;

			if (i == 0)
			{
				SaveManager.saveValue(weaponObjects[i].itemName, true); // First item is always unlocked
			}

			_position.x += _startPadding;
		} 
		
		// Selects the saved weapon again while its activation is affordable, else the first one.
		int _saved = SaveManager.loadValueInt("WeaponLevels");
		selectWeapon(weaponObjects[_saved].getActivationPrize() <= SaveManager.loadValueInt("Coins") ? _saved : 0);
	}

	void createUpgradeButtons()
	{
		float _startPadding = 0.45f;

		if (upgradeObjects == null) upgradeObjects = new List<GearShopUpgrade>();
		// Four upgrades, 0.45 apart, starting at x -0.7, so the last one sits at 0.65.
		Vector3 _position = new Vector3(-0.7f, 1.1f, 5f);


		for (int i = 0; i < upgradeNames.Length; i++)
		{
			GearShopUpgrade _upgrade = T3D.instantiate(upgradeNames[i], _position).GetComponent<GearShopUpgrade>();
			upgradeObjects.Add(_upgrade);
			_upgrade.myIndex = i;

			_position.x += _startPadding;
		} 
	}

	void createLevelButtons()
	{
		if (levelCards == null) levelCards = new List<GameObject>();
		// The levels tab always holds this single card.
		levelCards.Add(T3D.instantiate("LevelCard1", new Vector3(-0.05f, 1.1f, 5f)));
	}

	
	void onUpgradePressed(int _index)
	{
		if (!CoinModule.checkBalance(upgradeObjects[_index].getPrize()))
		{
			Lantalin.dispatchEvent(new PEventObject(PEvent.NoCoins));
			return;
		}

		// The price is read before Buy raises the level, so the amount charged is the price of the
		// level being bought.
		Lantalin.dispatchEvent(new IntPEventObject(PEvent.BoughtItem, upgradeObjects[_index].getPrize()));
		upgradeObjects[_index].Buy();
	}
	
	
	void createMenuButtons()
	{
		// Create menu for shop selects
		float _startPadding = 0.6f;
		if (tabButtons == null) tabButtons = new List<GearShopSelectButton>();
		Vector3 _position = new Vector3(-0.65f, 0.4f, 5f);

		// The weapons tab is not deselected here, because showShop's changeState selects it
		// straight away. The other two tabs are deselected so they get tappable buttons.
		weapons = T3D.instantiate("tabButton", _position).GetComponent<GearShopSelectButton>();
		weapons.setData(ShopState.weapons, "WEAPONS");
		tabButtons.Add(weapons);
		_position.x += _startPadding;

		upgrades = T3D.instantiate("tabButton", _position).GetComponent<GearShopSelectButton>();
		upgrades.setData(ShopState.upgrades, "UPGRADES");
		upgrades.DeSelect();
		tabButtons.Add(upgrades);
		_position.x += _startPadding;

		levels = T3D.instantiate("tabButton", _position).GetComponent<GearShopSelectButton>();
		levels.setData(ShopState.levels, "LEVELS");
		levels.DeSelect();
		tabButtons.Add(levels);
	}

	// Weapon button presses
	void onButtonPressed(int _index)
	{
		// An owned weapon only needs its activation price to be affordable; selectWeapon then
		// dispatches that price. An unowned weapon is bought first. After Buy saves 1,
		// getActivationPrize returns 0, so selecting a freshly bought weapon dispatches 0.
		if (weaponObjects[_index].isBought())
		{

			if (CoinModule.checkBalance(weaponObjects[_index].getActivationPrize()))
			{	
				selectWeapon(_index);
			} else
			{
				Lantalin.dispatchEvent(new PEventObject(PEvent.NoCoins));
			}
		} else
		{
			bool _status = buyWeapon(weaponObjects[_index]);
			if (_status) selectWeapon(_index);
		}
	}

	void selectWeapon (int _index, bool free = false)
	{
		GearShopWeapon _weapon = weaponObjects[_index];
		_weapon.Select();
		// The previously saved index must be deselected before "WeaponLevels" is overwritten
		// below, or the old weapon would stay enlarged.
		if (_index != SaveManager.loadValueInt("WeaponLevels"))
		{
			weaponObjects[SaveManager.loadValueInt("WeaponLevels")].Deselect();
		}

		SaveManager.saveValue("WeaponLevels", _index);
		Lantalin.dispatchEvent(new IntPEventObject(PEvent.ActivateWeapon, _weapon.getActivationPrize()));
		SaveManager.saveValue("WeaponName", _weapon.itemName);
	}

	bool buyWeapon(GearShopWeapon _item)
	{
		// Checks only the one-off buy price. The activation price is handled separately through
		// the ActivateWeapon event in selectWeapon.
		if (!CoinModule.checkBalance(_item.prize))
		{
			Lantalin.dispatchEvent(new PEventObject(PEvent.NoCoins));
			return false;
		}

		_item.Buy();
		Lantalin.dispatchEvent(new IntPEventObject(PEvent.BoughtItem, _item.prize));
		return true;
	}

	void UpdateNoCoinsTitle()
	{
		titleText.bounceOnceFast(0f);
		titleText.setText("no coins?");
	}

	
	// TUTORIAL ONLY 
	IEnumerator createTutorial()
	{
		tutorialUIText = T2DString.createString<T2DString>("USE COINS\nTO UPGRADE",  Vector3.zero, 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
		// The text removes itself after 2.5 s, matching the wait below, before the shop appears.
		tutorialUIText.tweenAnnouncementAndRemoval(Vector3.zero, 2.5f);
		yield return new WaitForSeconds(2.5f);
		StartCoroutine(showShop());
	}

	


	void removeTutorial ()
	{
		T2D.safeDestroy(ref tutorialUIText);
	}
}
