/*
 * Builds and removes the shop: three rotating buzz cans set up as toggle buttons, their price
 * labels, a title, a go button, a back button and a container sprite. EnterShop clears any active
 * buzz and shows the shop, after a tutorial message on the first round; ExitShop and OpenStoreKit
 * remove it. ConfirmBuzzActivation checks the Coins balance and sends ActivateBuzz or NoCoins, and
 * ActivateBuzz and DeActivateBuzz feed activateBuzz, which moves the cans and sets the title. The
 * cans, container, title and go button are created only when missing, so showing the shop again
 * reuses them.
 */
using UnityEngine;
using System.Collections;

public class ShopModule : AbstractModule {

    private T2DStateButton goButton;
    private GameObject buzzCan1, buzzCan2, buzzCan3;
    /// <summary>
    /// Last buzz reported by ActivateBuzz or DeActivateBuzz; checkBuzzButtonToggle uses it to
    /// decide which can moves forward.
    /// </summary>
    private BuzzType activatedBuzz;

    private T2DString labelText1, labelText2, labelText3;
    private T2DString titleText, titleTextNrg, titleTextXplo, titleTextLck;
    private T2DString tutorialUIText;
	
	private T2DEventButton backButton;
	private T2DSprite shopContainer;
	/// <summary>
	/// Resting place of the container sprite that tweenInPosition and tweenOutPosition move to and
	/// from.
	/// </summary>
	public static readonly Vector3 POSITION_SHOP_CONTAINER = new Vector3(2f, -235f, 0f);

    public override void handleEvent(PEventObject thisEvent)
    {
        switch(thisEvent.m_event)
        {
            case PEvent.EnterShop:
                // DeActivateBuzz, dispatched next, resets activatedBuzz here and the active buzz
                // in ScoreModule, so every shop visit starts with no buzz.
                Debug.Log("entershop");
                // deactivate active BUZZ...
                Lantalin.dispatchEvent(new PEventObject(PEvent.DeActivateBuzz));

                // On round 1 the tutorial text shows first, and createTutorial starts showShop
                // itself 2.5 s later.
                if(SaveManager.loadValueInt("RoundCount") == 1) 
                {
                    StartCoroutine("createTutorial");
                } else 
                {
                    StartCoroutine("showShop");
                }
                StartCoroutine("createBackButton");
                break;

            case PEvent.ExitShop:
                StopAllCoroutines();
                // Pending showShop, createTutorial or createBackButton coroutines are stopped
                // first, so none of them rebuilds parts after removal.
                StartCoroutine("removeShop");

                removeTutorial();
                removeBackButton();
                break;

            // store kit...
            case PEvent.OpenStoreKit:
                StopAllCoroutines();
                // hide shop...
                StartCoroutine("removeShop");
                // While the store kit is open, the back button sends BackToShop, which dispatches
                // CloseStoreKit; that shows the shop again and points the button back to
                // BackToMenu.
                setBackButtonEvent(new PEventObject(PEvent.BackToShop));

                // disable touching...
                Lantalin.dispatchEvent(new PEventObject(PEvent.DeActivateBuzz));
                break;

            case PEvent.CloseStoreKit:
                // show shop...
                StartCoroutine("showShop");
                setBackButtonEvent(new PEventObject(PEvent.BackToMenu));
                break;
            // store kit...

            case PEvent.ConfirmBuzzActivation:
                // Ignored unless the game is in the Shop state.
                if(Lantalin.instance.state != LantalinState.Shop){ return; }
                BuzzPEventObject buzzEvent = (BuzzPEventObject)thisEvent;
                confirmBuzzActivation(buzzEvent.buzzType, buzzEvent.price);
                break;

            case PEvent.ActivateBuzz:
                BuzzPEventObject bEvent = (BuzzPEventObject)thisEvent;
                activateBuzz(bEvent.buzzType);
                break;

            case PEvent.DeActivateBuzz:
                activateBuzz(BuzzType.None);                
                break;

            case PEvent.BackToMenu:
                Lantalin.dispatchEvent(new PEventObject(PEvent.DeActivateBuzz));
                Lantalin.instance.changeStateTo(LantalinState.Menu);
                break;

            case PEvent.BackToShop:
                Lantalin.dispatchEvent(new PEventObject(PEvent.CloseStoreKit));
                break;

        }
    }

    /// <summary>
    /// With 50 coins and a price of 80 the cans are reset and NoCoins is sent. With a price of 50
    /// or less, ActivateBuzz goes out carrying the buzz type and price.
    /// </summary>
    private void confirmBuzzActivation(BuzzType _buzzType, int _price)
    {
        // check price and take away coins if enough...
        if(SaveManager.loadValueInt("Coins") < _price)
        {
            // Calls setToggle(true) on every can that isn't the active buzz, which returns the
            // pressed can to its resting look and place.
            checkBuzzButtonToggle();
            Lantalin.dispatchEvent(new PEventObject(PEvent.NoCoins));
        } else 
        {
            Lantalin.dispatchEvent(new BuzzPEventObject(PEvent.ActivateBuzz, _buzzType, _price));
            updateTitleText(activatedBuzz);
        }
    }

    private void activateBuzz(BuzzType _buzzType)
    {
        activatedBuzz = _buzzType;
        checkBuzzButtonToggle();
    }

    private void checkBuzzButtonToggle()
    {
        // Each can that isn't active gets setToggle(true) and goes back to z 5 at the x it was
        // created at (-1.95, 0 or 1.95). The active can moves to z 3.75, and the outer ones also
        // move to 1.63 from the center. Missing cans are skipped.
        if(activatedBuzz != BuzzType.Nrg && buzzCan1 != null)
        {
            buzzCan1.SendMessage("setToggle", true, SendMessageOptions.DontRequireReceiver);
            iTween.MoveTo(buzzCan1, iTween.Hash("x", -1.95f, "z", 5.0f));
        } else 
        if(buzzCan1 != null)
        {
            iTween.MoveTo(buzzCan1, iTween.Hash("x", -1.63f, "z", 3.75f));
        }

        if(activatedBuzz != BuzzType.Xpl && buzzCan2 != null)
        {
            buzzCan2.SendMessage("setToggle", true, SendMessageOptions.DontRequireReceiver);
            iTween.MoveTo(buzzCan2, iTween.Hash("z", 5.0f));
        } else 
        if(buzzCan2 != null)
        {
            iTween.MoveTo(buzzCan2, iTween.Hash("z", 3.75f));
        }

        if(activatedBuzz != BuzzType.Lck && buzzCan3 != null)
        {
            buzzCan3.SendMessage("setToggle", true, SendMessageOptions.DontRequireReceiver);
            iTween.MoveTo(buzzCan3, iTween.Hash("x", 1.95f, "z", 5.0f));
        } else 
        if(buzzCan3 != null)
        {
            iTween.MoveTo(buzzCan3, iTween.Hash("x", 1.63f, "z", 3.75f));
        }

        if(activatedBuzz == BuzzType.None) 
        {
            updateTitleText(activatedBuzz);
        }
    }

	private void setBackButtonEvent(PEventObject _event)
	{
		// Does nothing until createBackButton has built the button, 0.25 s after EnterShop.
		if(backButton == null){ return; }
		backButton.setEvent(_event);
	}

	private void removeBackButton()
	{
        T2D.safeDestroy<T2DEventButton>(ref backButton);
	}
	
	private IEnumerator createBackButton()
	{
		yield return new WaitForSeconds(0.25f);
		backButton = this.gameObject.AddComponent<T2DEventButton>();
		backButton.setEntity(T2DSpriteFrames.getFrame(T2DSpriteFrames.BackMiniButton));
		// Left screen edge plus 50 in world units; with a 640-pixel-wide screen and a factor of 1
		// that is -270.
		backButton.setPosition(new Vector3(-((float)Screen.width)*0.5f*Lantalin.screenInverseScaleFactor + 50f, 0f, 0f));
		backButton.setTouchMultiplier(2.5f);
		backButton.tweenIn();
		// BackToMenu is the default target; OpenStoreKit and CloseStoreKit swap it.
		setBackButtonEvent(new PEventObject(PEvent.BackToMenu));
	}
	
	private IEnumerator removeShop()
    {
        // Buttons, labels, title and cans go at once, the container tweens out 0.1 s later, and it
        // is destroyed 0.1 s after that.
        T2D.safeDestroy<T2DStateButton>(ref goButton);

        T2D.safeDestroy<T2DString>(ref labelText1);
        T2D.safeDestroy<T2DString>(ref labelText2);
        T2D.safeDestroy<T2DString>(ref labelText3);
        T2D.safeDestroy<T2DString>(ref titleText);

        T3D.safeDestroy(ref buzzCan1);
        T3D.safeDestroy(ref buzzCan2);
        T3D.safeDestroy(ref buzzCan3); 

		yield return new WaitForSeconds(0.1f);
		
		if(shopContainer != null)
		{
			shopContainer.tweenOutPosition();
		}
		
		yield return new WaitForSeconds(0.1f);
		T2D.safeDestroy<T2DSprite>(ref shopContainer);
	}

	/// <summary>
	/// Builds the shop in stages: the cans appear 0.075 s apart, the container 0.25 s after the
	/// last can, and labels, title and go button 0.1 s later, about 0.5 s after the start.
	/// </summary>
	private IEnumerator showShop()
    {
        // SHOW BUZZCANS ... 
        createBuzzButton(ref buzzCan1, 1, BuzzType.Nrg);
        yield return new WaitForSeconds(0.075f);
        createBuzzButton(ref buzzCan2, 2, BuzzType.Xpl);
        yield return new WaitForSeconds(0.075f);
        createBuzzButton(ref buzzCan3, 3, BuzzType.Lck);



		yield return new WaitForSeconds(0.25f);
		
		if(shopContainer == null)
		{
			shopContainer = T2D.createSprite(T2DSpriteFrames.getFrame(T2DSpriteFrames.ShopContainer), POSITION_SHOP_CONTAINER, 0f, 0);
			shopContainer.tweenInPosition();
		}
	
		yield return new WaitForSeconds(0.1f);

        // LABEL TEXT CONTAINER...
        createLabelText(ref labelText1, 1);
        createLabelText(ref labelText2, 2);
        createLabelText(ref labelText3, 3);
        if(titleText == null)
        {
            titleText = T2DString.createString<T2DString>("buzz up?", new Vector3(0f, 175f, 0f), 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
        }


        // GO-BUTTON...
        if(goButton == null)
        {
            goButton = this.gameObject.AddComponent<T2DStateButton>();
            // The go button is set up with LantalinState.Game as its target state.
            goButton.setStateTo(LantalinState.Game);
            goButton.setEntity(T2DSpriteFrames.getFrame(T2DSpriteFrames.GoButton));
            goButton.setPosition(new Vector3(0, -264f, 0f));
            goButton.tweenIn();
        }
	}

    private void UpdateNoCoinsTitle()
    {
        titleText.bounceOnceFast(0);
        titleText.setText("no coins?");
    }

    private void updateTitleText(BuzzType _t)
    {
        // TITLE TEXT CONTAINER...
        if(titleText == null){ return; }
        // Each buzz has its own title, and the text bounces each time it is set.
        switch(_t)
        {
            case BuzzType.None:
                titleText.setText("buzz up?");
                titleText.bounceOnceFast(0);
                break;
            case BuzzType.Nrg:
                titleText.setText("FASTER ACTION");
                titleText.bounceOnceFast(0);
                break;
            case BuzzType.Xpl:
                titleText.setText("EXPLOSIVE DESTRUCTION");
                titleText.bounceOnceFast(0);
                break;
            case BuzzType.Lck:
                titleText.setText("LUCKY MOMENTS");
                titleText.bounceOnceFast(0);
                break;
        }
	}

    private void createLabelText(ref T2DString _entity, int _number)
    {
        // Shows "$" plus the price at index _number - 1; x = -500 + 250 * _number gives -250, 0
        // and 250 for cans 1 to 3.
        T2D.safeString<T2DString>(ref _entity, "$"+Constants.WEAPON_ACTIVATION_COST[_number-1].ToString(), new Vector3(-500f+250f*_number, -165f, 0f), 0.5f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
    }

    private void createBuzzButton(ref GameObject _entity, int _number, BuzzType _buzzType)
    {
		if(_entity == null)
        {
			// x = -3.9 + 1.95 * _number gives -1.95, 0 and 1.95, the same resting x values that
			// checkBuzzButtonToggle uses. The object is instantiated from the name "Buzz" plus the
			// number.
			_entity = T3D.instantiate("Buzz"+_number, new Vector3(-3.9f+(_number*1.95f), 1f, 5f), null);
			T3D.makeRotating(_entity, new Vector3(0f, 20f, 0f));
			T3D.makeFloating(_entity, new Vector3(0f, 0.00075f, 0f), 0.75f);
			// The confirm event carries the price from the same table index as the label, so the
			// price shown and the price checked match.
			T3D.makeToggleButton(_entity, new BuzzPEventObject(PEvent.ConfirmBuzzActivation, _buzzType, Constants.WEAPON_ACTIVATION_COST[_number-1]), new PEventObject(PEvent.DeActivateBuzz));
		}
    }

    private IEnumerator createTutorial()
    {
        tutorialUIText = T2DString.createString<T2DString>("Use coins\nto Buzz Up", Vector3.zero, 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
        // The 2.5 s announcement matches the wait before showShop starts.
        tutorialUIText.tweenAnnouncementAndRemoval(Vector3.zero, 2.5f);
        yield return new WaitForSeconds(2.5f);
        StartCoroutine("showShop");
    }

    private void removeTutorial()
    {
        T2D.safeDestroy<T2DString>(ref tutorialUIText);
    }
}
