/*
 * Sells coin packs and a one-time coin doubler through Google Play billing, driven by game events.
 * Awake subscribes to the GoogleIABManager callbacks and starts billing. When billing is
 * supported, the inventory is queried, and productListReceived stores the SKU list and settles
 * purchases the player already owns. Shop events build the store button, the coin-counter
 * background and the doubler button, but only once all four products are loaded or in a debug
 * build. Opening the store shows three tappable coin platforms with prices; a tap becomes
 * BuyStoreItem, then purchaseProduct, and a successful purchase ends in onConsumeSuccesFull, which
 * grants the reward.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreKitGoogleModule : AbstractModule {
	/// <summary>
	/// Coins granted per pack: indexes 0, 1 and 2 belong to iap001, iap002 and iap003 in
	/// onConsumeSuccesFull.
	/// </summary>
	private readonly int[] COIN_COUNTS = {2000, 20000, 50000};

	/// <summary>
	/// SKU details from the last successful inventory query, null until then. The code treats the
	/// store as ready when its count equals productIDArray's length.
	/// </summary>
	private List<GoogleSkuInfo> loadedProducts;

	private T2DEventButton openStoreKitButton;
	/// <summary>
	/// Anchor x position that the middle background and openStoreKitBg3 are laid out from leftward.
	/// It is set once in showContainer and reused by updaTeBgSizes.
	/// </summary>
	private Vector3 scalableBackroundPositionBase;

	private T2DSprite openStoreKitBg;
	private T2DSprite openStoreKitBg2;
	private T2DSprite openStoreKitBg3;

	private T2DString coinSign;

	private T2DEventButton coinDoublerButton;
	private T2DString coinDoublerText;
	private T2DSprite coinDoublerBg;

	private T2DEventButton closeButton;

	private GameObject storeKitItem1;
	private GameObject storeKitItem2;
	private GameObject storeKitItem3;

	private T2DSprite shopContainer;

	private T2DString labelText1;
	private T2DString labelText2;
	private T2DString labelText3;
	private T2DString titleText;

	private T2DSprite sale25Stamp;
	private T2DSprite sale50Stamp;

	/// <summary>
	/// True while the coin-pack panel is open, so productListFail can choose between dispatching
	/// CloseStoreKit and tearing the shop UI down directly.
	/// </summary>
	private bool inStorekit = false;
	private bool serviceInitialized = false;

	private static Dictionary<string, int> tf;

	private string key =
		"YOUR_GOOGLE_PLAY_LICENSE_KEY";

	/// <summary>
	/// Fixed product order: positions 0 to 2 are coin packs and position 3 (iap004) is the doubler.
	/// BuyStoreItem numbers are one higher than these positions.
	/// </summary>
	private static string[] productIDArray = new string[] { "iap001", "iap002", "iap003", "iap004" };

	private const int PRODUCT_LIST_RETRY_MAX_AMOUNT = 4;

	private int productListRequestRetriesRemaining = PRODUCT_LIST_RETRY_MAX_AMOUNT;

	public override void Awake() {
		base.Awake();
		bindStoreKitEvents();

		// Handlers are bound before init so the billing result reaches onBillingInitialized.
		GoogleIAB.init(key);
	}

	public override void OnDestroy() {
		unbindStoreKitEvents();

		base.Awake();
	}

	private void onBillingInitialized() {
		serviceInitialized = true;

		GoogleIAB.queryInventory(productIDArray);
	}

	private void onBillinServiceFailed(string err) {
		serviceInitialized = false;

		productListFail(err);
	}

	public override void handleEvent(PEventObject thisEvent) {
		switch(thisEvent.m_event) {
		case PEvent.RestorePurchases:
		break;

		case PEvent.EnterMenu:
			if(serviceInitialized) {
				// On menu entry, the inventory query is retried when products are missing or
				// incomplete. Debug builds skip the retry.
				if(loadedProducts == null || loadedProducts.Count != productIDArray.Length) {
					if(!Debug.isDebugBuild) {
						GoogleIAB.queryInventory(productIDArray);
					}
				}
			}
		break;

		case PEvent.EnterShop:
			showOpenStoreKitButton();
			showCoinDoublerButton();
		break;

		case PEvent.OpenStoreKit:
			inStorekit = true;

			StartCoroutine(showStoreKit());
		break;

		case PEvent.BuyCoinDoubler:
			// The doubler reuses the purchase path as item 4, which BuyStoreItem maps to
			// productIDArray[3], iap004.
			Lantalin.dispatchEvent(new IntPEventObject(PEvent.BuyStoreItem, 4));
		break;

		case PEvent.CloseStoreKit:
			inStorekit = false;

			// Stops a still-running showStoreKit so it cannot create panel pieces after
			// hideStoreKit has destroyed them.
			StopAllCoroutines();

			StartCoroutine(hideStoreKit());
		break;

		case PEvent.ExitShop:
			inStorekit = false;
			closeStore();
		break;

		case PEvent.BuyStoreItem:
			IntPEventObject _event = (IntPEventObject) thisEvent;
			// Converts the one-based item number to an array index: 1 becomes 0 (iap001) and 4
			// becomes 3 (iap004). Zero or negative numbers are ignored.
			int productIndex = _event.m_int - 1;
			if(productIndex < 0) { return; }

			Debug.Log("try to buy item " + productIndex + "  " + (loadedProducts != null));

			// A real purchase needs a loaded list long enough for the index. Otherwise, in a debug
			// build, a purchase holding only the product id goes straight to onConsumeSuccesFull.
			if(loadedProducts != null && productIndex < loadedProducts.Count) {
				GoogleIAB.purchaseProduct(productIDArray[productIndex]);
			} else if(Debug.isDebugBuild) {
				Dictionary<string, object> junk = new Dictionary<string, object>();
				junk.Add("productId", productIDArray[productIndex]);

				GooglePurchase f = new GooglePurchase(junk);

				this.onConsumeSuccesFull(f);
			}
		break;

		case PEvent.CoinsReceived:
			if(Lantalin.instance.state == LantalinState.Shop) {
				CoinPEventObject _event2 = (CoinPEventObject) thisEvent;
				// Only purchased coin gains resize the counter background, because the coin count
				// may now have more digits.
				if(_event2.purchasedCoins) {
					updaTeBgSizes();
				}
			}
		break;

		case PEvent.NoCoins:
			if(openStoreKitButton != null) {
				openStoreKitButton.StopAllCoroutines();
				// Any running button animation is stopped first so the pulse starts from rest.
				openStoreKitButton.pulseOut(4, 0.25f);
			}
		break;
		}
	}

	private void showOpenStoreKitButton() {
		// Without the full product list, the store button stays hidden except in debug builds.
		if(loadedProducts == null || loadedProducts.Count != productIDArray.Length) {
			if(!Debug.isDebugBuild) {
				return;
			}
		}

		showContainer();

		Vector3 buttonPosition = new Vector3(Screen.width * .5f * Lantalin.screenInverseScaleFactor - 47f,
			 Camera.main.orthographicSize - 52f, 0f);

		if(openStoreKitButton == null) {
			openStoreKitButton = gameObject.AddComponent<T2DEventButton>();
			openStoreKitButton.setEvent(new PEventObject(PEvent.OpenStoreKit));
			openStoreKitButton.setEntity(T2DSpriteFrames.getFrame((int) Spr.CoinShopIcon));
			openStoreKitButton.setPosition(buttonPosition);
			openStoreKitButton.setCooldownTime(1.5f);
			openStoreKitButton.tweenIn();
			openStoreKitButton.setTouchMultiplier(6f);
		}
	}

	private void showContainer() {
		Vector3 backgroundPosition = new Vector3(Screen.width * .5f * Lantalin.screenInverseScaleFactor - 60f,
			Camera.main.orthographicSize - 52f, 0f);

		if(openStoreKitBg == null) {
			// The three background pieces and the coin sign are created together, so a non-null
			// openStoreKitBg means the rest exist; updaTeBgSizes relies on this.
			openStoreKitBg = T2D.createSprite(T2DSpriteFrames.getFrame((int) Spr.StarsUIleftBack), Vector3.zero);
			Vector3 tempPosition = backgroundPosition;
			openStoreKitBg.setPosition(tempPosition);
			openStoreKitBg.setScale(1.15f);

			openStoreKitBg2 = T2D.createSprite(T2DSpriteFrames.getFrame((int) Spr.StarsUImiddleBack), Vector3.zero);
			openStoreKitBg2.setScale(1.15f);
			// Moves from the left piece's centre to its left edge, which becomes the anchor.
			tempPosition.x -= openStoreKitBg.getWidth() / 2;

			scalableBackroundPositionBase = tempPosition;

			coinSign = T2DString.createString<T2DString>("$", Vector3.zero, .8f, FAlign.CENTER, FAlign.BOTTOM, FontColor.Gold);

			openStoreKitBg3 = T2D.createSprite(T2DSpriteFrames.getFrame((int) Spr.StarsUIrightBack), Vector3.zero);
			openStoreKitBg3.setScale(1.15f);

			updaTeBgSizes();
		}
	}

	private void updaTeBgSizes() {
		if(openStoreKitBg != null) {
			// The middle piece is 35 units wide per coin digit, e.g. 12345 coins gives 5 digits
			// and a width of 175.
			int coinCharCount = SaveManager.loadValueInt("Coins").ToString().Length;

			Vector3 tempPosition = scalableBackroundPositionBase;

			openStoreKitBg2.setDimensions(coinCharCount * 35, 51);
			// The middle piece is centred half its width left of the anchor, so its right edge
			// meets the anchor. openStoreKitBg3 is then centred half its own width beyond the
			// middle's far edge, so the pieces abut at any width.
			tempPosition.x -= openStoreKitBg2.getRawWidth() / 2;
			openStoreKitBg2.setPosition(tempPosition);

			tempPosition.x -= openStoreKitBg2.getRawWidth() / 2;
			tempPosition.x -= openStoreKitBg3.getRawWidth() / 2;
			openStoreKitBg3.setPosition(tempPosition);

			// The coin sign sits on openStoreKitBg3, 7 units right of and 5 below its centre.
			tempPosition.x += 7f;
			tempPosition.y -= 5f;
			coinSign.setPosition(tempPosition);
		}
	}

	private void showCoinDoublerButton() {
		if(loadedProducts == null || loadedProducts.Count != productIDArray.Length) {
			if(!Debug.isDebugBuild) {
				return;
			}
		}

		// Once the saved Coindoubler flag is set, the doubler button is not shown.
		if(SaveManager.loadValueBool("Coindoubler")) {
			return;
		}

		coinDoublerText = T2DString.createString<T2DString>("$", new Vector3(-Screen.width * .5f * Lantalin.screenInverseScaleFactor + 168f,
			Camera.main.orthographicSize - 35f, 0f), .8f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
		coinDoublerText.tweenIn();

		if(coinDoublerButton == null) {
			coinDoublerButton = gameObject.AddComponent<T2DEventButton>();
			coinDoublerButton.setEvent(new PEventObject(PEvent.BuyCoinDoubler));
			coinDoublerButton.setEntity(T2DSpriteFrames.getFrame((int) Spr.StarsUI2xIcon));
			coinDoublerButton.setPosition(new Vector3(-Screen.width * .5f * Lantalin.screenInverseScaleFactor + 70f,
			                                         Camera.main.orthographicSize - 52f, 0f));
			coinDoublerButton.setCooldownTime(1.5f);
			coinDoublerButton.tweenIn();
			coinDoublerButton.setTouchMultiplier(5f);
		}

		if(coinDoublerBg == null) {
			coinDoublerBg = T2D.createSprite(T2DSpriteFrames.getFrame((int) Spr.StarsUIleftBack));
			coinDoublerBg.setPosition(new Vector3(-Screen.width * .5f * Lantalin.screenInverseScaleFactor + 105f,
				Camera.main.orthographicSize - 52f, 0f));
			coinDoublerBg.setScale(1.15f);
			coinDoublerBg.tweenIn();
		}
	}

	private void hideCoinDoubler() {
		T2D.safeDestroy(ref coinDoublerText);
		T2D.safeDestroy(ref coinDoublerButton);
		T2D.safeDestroy(ref coinDoublerBg);
	}

	private void hideCoinContainer() {
		T2D.safeDestroy(ref openStoreKitBg);
		T2D.safeDestroy(ref openStoreKitBg2);
		T2D.safeDestroy(ref openStoreKitBg3);
		T2D.safeDestroy(ref coinSign);
	}

	private void hideOpenStoreKitButton() {
		T2D.safeDestroy(ref openStoreKitButton);
	}

	private System.Collections.IEnumerator hideStoreKit() {
		productListRequestRetriesRemaining = PRODUCT_LIST_RETRY_MAX_AMOUNT;

		T2D.safeDestroy(ref closeButton);

		// The contents are destroyed at once; the container tweens out 0.1 s later and is
		// destroyed after another 0.1 s.
		T3D.safeDestroy(ref storeKitItem1);
		T3D.safeDestroy(ref storeKitItem2);
		T3D.safeDestroy(ref storeKitItem3);

		T2D.safeDestroy(ref labelText1);
		T2D.safeDestroy(ref labelText2);
		T2D.safeDestroy(ref labelText3);
		T2D.safeDestroy(ref titleText);

		T2D.safeDestroy(ref sale25Stamp);
		T2D.safeDestroy(ref sale50Stamp);

		yield return new WaitForSeconds(.1f);

		if(shopContainer != null) {
			shopContainer.tweenOutPosition();
		}

		yield return new WaitForSeconds(.1f);

		T2D.safeDestroy(ref shopContainer);
	}

	private System.Collections.IEnumerator showStoreKit() {
		// The platforms appear 0.075 s apart, the container 0.25 s later, and the labels and
		// controls after another 0.1 s.
		showStoreKitItem(ref storeKitItem1, 1);
		yield return new WaitForSeconds(.075f);

		showStoreKitItem(ref storeKitItem2, 2);
		yield return new WaitForSeconds(.075f);

		showStoreKitItem(ref storeKitItem3, 3);
		yield return new WaitForSeconds(.25f);

		if(shopContainer == null) {
			shopContainer = T2D.createSprite(T2DSpriteFrames.getFrame((int) Spr.ShopCategoryPanel),
				ShopModule.POSITION_SHOP_CONTAINER);
			shopContainer.tweenInPosition();
		}

		yield return new WaitForSeconds(.1f);

		// Real prices need every product loaded; otherwise fixed placeholder labels are shown.
		if(loadedProducts != null && loadedProducts.Count == productIDArray.Length) {
			string price1 = getPrice(0);
			string price2 = getPrice(1);
			string price3 = getPrice(2);

			showLabelText(ref labelText1, price1, 1);
			showLabelText(ref labelText2, price2, 2);
			showLabelText(ref labelText3, price3, 3);
		} else {
			showLabelText(ref labelText1, "1.99 ???", 1);
			showLabelText(ref labelText2, "4,99 DEV", 2);
			showLabelText(ref labelText3, "29.99 DEV", 3);
		}

		// Null checks let a repeated OpenStoreKit reuse existing pieces instead of duplicating
		// them.
		if(titleText == null) {
			titleText = T2DString.createString<T2DString>("Pick Coin Pack", new Vector3(0f, 175f, 0f), .8f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
		}

		if(closeButton == null) {
			closeButton = gameObject.AddComponent<T2DEventButton>();
			closeButton.setEvent(new PEventObject(PEvent.CloseStoreKit));
			closeButton.setEntity(T2DSpriteFrames.getFrame((int) Spr.CoinShopCloseButton));
			closeButton.setPosition(new Vector3(0f, -264f, 0f));
			closeButton.tweenIn();
		}

		// The stamps are destroyed and recreated on every show.
		createStamps();
	}

	private string getPrice(int index) {
		string key1 = productIDArray[index];

		// Matches by product id so the result does not depend on the SKU list's order. An id with
		// no match gives an empty label.
		for(int i = 0; i < loadedProducts.Count; i++) {
			if(loadedProducts[i].productId == key1) {
				return loadedProducts[i].price.Trim();
			}
		}

		return string.Empty;
	}

	private void showStoreKitItem(ref GameObject _entity, int _number) {
		if(_entity == null) {
			// Platforms 1 to 3 sit at x = -1.7, 0 and 1.7, and each sends BuyStoreItem with its
			// own number.
			_entity = T3D.instantiate("CoinPlatform" + _number, new Vector3(-3.4f + _number * 1.7f, .7f, 4));

			T3D.makeEventButton(_entity, new IntPEventObject(PEvent.BuyStoreItem, _number));
			T3D.makeRotating(_entity, new Vector3(0f, 20f, 0f));
			T3D.makeFloating(_entity, new Vector3(0f, .00075f, 0f), .75f);
		}
	}

	private void showLabelText(ref T2DString _entity, string _label, int _number) {
		if(_entity == null) {
			// Each label sits under its platform, at x = -250, 0 and 250.
			_entity = T2D.createString<T2DString>(_label, new Vector3(-500f + 250f * _number, -165f, 0f), .4f, FAlign.CENTER, FAlign.CENTER,
				FontColor.Gold, -1f);
		}
	}

	private void createStamps() {
		T2D.safeDestroy(ref sale25Stamp);
		T2D.safeDestroy(ref sale50Stamp);

		sale25Stamp = T2D.createSprite(T2DSpriteFrames.getFrame((int) Spr.CoinShop25off),
			new Vector3(95f, -160f, 0f), -30f, 100);
		sale50Stamp = T2D.createSprite(T2DSpriteFrames.getFrame((int) Spr.CoinShop50off),
			new Vector3(360f, -160f, 0f), -30f, 100);
	}

	private void bindStoreKitEvents() {
		GoogleIABManager.billingSupportedEvent += onBillingInitialized;
		// Unsupported billing and a failed inventory query both end in productListFail.
		GoogleIABManager.billingNotSupportedEvent += productListFail;
		GoogleIABManager.queryInventoryFailedEvent += productListFail;
		GoogleIABManager.queryInventorySucceededEvent += productListReceived;
		GoogleIABManager.consumePurchaseFailedEvent += onConsumeFailed;
		GoogleIABManager.purchaseFailedEvent += purchaseFailed;
		GoogleIABManager.purchaseSucceededEvent += onPurchaceSuccesFull;
	}

	private void unbindStoreKitEvents() {
		GoogleIABManager.billingSupportedEvent -= onBillingInitialized;
		GoogleIABManager.billingNotSupportedEvent -= productListFail;
		GoogleIABManager.queryInventoryFailedEvent -= productListFail;
		GoogleIABManager.queryInventorySucceededEvent -= productListReceived;
		GoogleIABManager.consumePurchaseFailedEvent -= onConsumeFailed;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailed;
		GoogleIABManager.purchaseSucceededEvent -= onPurchaceSuccesFull;
	}

	/// <summary>
	/// If the panel is open, the UI is closed through a CloseStoreKit event so other handlers, such
	/// as the camera switch, react too. Otherwise the shop UI is torn down directly.
	/// </summary>
	private void productListFail(string error = null) {
		if(inStorekit) {
			Lantalin.dispatchEvent(new PEventObject(PEvent.CloseStoreKit));
		} else {
			closeStore();
		}
	}

	private void closeStore() {
		this.StopAllCoroutines();
		this.StartCoroutine(hideStoreKit());
		hideOpenStoreKitButton();
		hideCoinDoubler();
		hideCoinContainer();
	}

	private void productListReceived(List<GooglePurchase> something, List<GoogleSkuInfo> _productList) {
		foreach(GoogleSkuInfo j in _productList) {
			Debug.Log(j.productId + " " + j.price);
		}

		// Owned purchases are settled here. The doubler is recorded and announced; any other owned
		// product is consumed so it can be bought again, without granting coins.
		foreach(GooglePurchase k in something) {
			Debug.Log(k.productId + " " + k.purchaseState);

			if(k.productId == "iap004") {
				if(k.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
					hideCoinDoubler();
					SaveManager.saveValue("Coindoubler", true);
					Lantalin.dispatchEvent(new IntPEventObject(PEvent.PurchasedStoreItem, 3));
				}
			} else {
				if(k.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
					GoogleIAB.consumeProduct(k.productId);
				}
			}
    	}

    	loadedProducts = _productList;
	}

	private void purchaseCancelled(string _message) {

	}

	private void purchaseFailed(string _error) {
		Debug.Log(_error);
	}

	/**
	 * Called when purchase is succesfull. Next subsequent actions should include
	 * - give user requested entity/enable module/unlock something
	 * - GoogleIAB.consumeProduct(purchase.productId) - let's user to make multiple purchases of consumables
	 */
	private void onPurchaceSuccesFull(GooglePurchase _transaction) {
    	// The doubler is not consumed, so it stays owned. Coin packs are consumed, and the reward
    	// is granted right after the request without waiting for its result.
    	if(_transaction.productId == "iap004") {
    		this.onConsumeSuccesFull(_transaction);
    	} else {
			GoogleIAB.consumeProduct(_transaction.productId);
			this.onConsumeSuccesFull(_transaction);
    	}
    }

    private void onPurchaceFailed(string error) {
		Debug.Log("PURCHACE FAILED " + error);
    }

    private void onConsumeFailed(string error) {
    	Debug.Log("CONSUME FAILED " + error);
    }

    private void onConsumeSuccesFull(GooglePurchase _transaction) {
    	// Coin packs dispatch a purchased CoinsReceived with their COIN_COUNTS amount,
    	// PurchasedStoreItem 0 to 2 and a coin rain. The doubler sets the saved flag and sends
    	// PurchasedStoreItem 3. Unknown ids show an alert.
    	switch(_transaction.productId) {
		case "iap001":
			Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, COIN_COUNTS[0], false, true));
			Lantalin.dispatchEvent(new IntPEventObject(PEvent.PurchasedStoreItem, 0));
			T3D.instantiate("CoinRain");
		break;

		case "iap002":
			Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, COIN_COUNTS[1], false, true));
			Lantalin.dispatchEvent(new IntPEventObject(PEvent.PurchasedStoreItem, 1));
			T3D.instantiate("CoinRain");
		break;

		case "iap003":
			Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, COIN_COUNTS[2], false, true));
			Lantalin.dispatchEvent(new IntPEventObject(PEvent.PurchasedStoreItem, 2));
			T3D.instantiate("CoinRain");
		break;

		case "iap004":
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
