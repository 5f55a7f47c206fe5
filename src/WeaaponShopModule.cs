/*
 * Runs the buzz shop screen from events sent through Lantalin's dispatcher. Entering builds three
 * rotating buzz cans, their price labels, a title and a go button on staggered coroutines, plus a
 * back button; ExitShop and OpenStoreKit tear the shop down. A can toggle sends
 * ConfirmBuzzActivation, which checks coins and answers with ActivateBuzz, and that event sets
 * activatedBuzz. The back button's event switches between BackToMenu and BackToShop as the store
 * view opens and closes.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// This module handles the weapon shop reacts to its state and enters the shop dispatchin shop events.
/// </summary>

public class WeaaponShopModule : AbstractModule
{
		public static readonly Vector3 POSITION_SHOP_CONTAINER = new Vector3(2f, -235f, 0f);

		private T2DStateButton goButton;

		private GameObject buzzCan1;
		private GameObject buzzCan2;
		private GameObject buzzCan3;
		/// <summary>
		/// Current buzz choice; ActivateBuzz sets it, and DeActivateBuzz resets it to None.
		/// EnterShop, OpenStoreKit and BackToMenu all dispatch DeActivateBuzz.
		/// </summary>
		private BuzzType activatedBuzz;

		private T2DString labelText1;
		private T2DString labelText2;
		private T2DString labelText3;
		private T2DString titleText;
		private T2DString titleTextNrg;
		private T2DString titleTextXplo;
		private T2DString titleTextLck;
		private T2DString tutorialUIText;

		private T2DEventButton backButton;
		private T2DSprite shopContainer;

		/// <summary>
		/// Events arrive through Lantalin's dispatcher, and several cases raise further events. For
		/// example, BackToShop raises CloseStoreKit, which shows the shop again.
		/// </summary>
		public override void handleEvent (PEventObject thisEvent)
		{
				switch (thisEvent.m_event) {
				case PEvent.EnterShop:
						Lantalin.dispatchEvent (new PEventObject(PEvent.DeActivateBuzz));
						// On the first round a 2.5-second tutorial plays before the shop is shown;
						// otherwise the shop builds at once.
						if (SaveManager.loadValueInt (DataKeys.ROUND_COUNT) == 1) {
								StartCoroutine (createTutorial ());
						} else {
								StartCoroutine (showShop ());
						}
						// Runs alongside the shop coroutine, so the back button appears 0.25 s
						// after entry either way.
						StartCoroutine (createBackButton ());
						break;

				case PEvent.ExitShop:
						// Stopping coroutines first keeps a pending showShop or createBackButton
						// from rebuilding items after they are removed. removeShop is started
						// afterwards, so it is not itself stopped.
						this.StopAllCoroutines ();
						StartCoroutine (removeShop ());
						removeTutorial ();
						removeBackButton ();
						break;

				case PEvent.OpenStoreKit:
						this.StopAllCoroutines ();
						StartCoroutine (removeShop ());
						// The back button stays but now leads to BackToShop, which dispatches
						// CloseStoreKit to rebuild the shop and point the button at BackToMenu
						// again.
						setBackButtonEvent (new PEventObject(PEvent.BackToShop));
						Lantalin.dispatchEvent (new PEventObject(PEvent.DeActivateBuzz));
						break;

				case PEvent.CloseStoreKit:
						StartCoroutine (showShop ());
						setBackButtonEvent (new PEventObject(PEvent.BackToMenu));
						break;

					case PEvent.ConfirmBuzzActivation:
						// Only acted on in the Shop state. Events with this id must be
						// BuzzPEventObject instances, because the result of the as-cast is
						// dereferenced.
						if (Lantalin.instance.state == LantalinState.Shop) {
							BuzzPEventObject tEvent = thisEvent as BuzzPEventObject;
							confirmBuzzActivation (tEvent.buzzType, tEvent.price);
						}
						break;

				case PEvent.ActivateBuzz:
						BuzzPEventObject tBuzzEvent = thisEvent as BuzzPEventObject;
						activateBuzz (tBuzzEvent.buzzType);
						break;

				case PEvent.DeActivateBuzz:
						activateBuzz (BuzzType.None);
						break;

				case PEvent.BackToMenu:
						Lantalin.dispatchEvent (new PEventObject(PEvent.DeActivateBuzz));
						Lantalin.instance.changeStateTo (LantalinState.Menu);

						break;

				case PEvent.BackToShop:
						Lantalin.dispatchEvent (new PEventObject(PEvent.CloseStoreKit));
						break;
				}
		}

		private void confirmBuzzActivation (BuzzType _buzzType, int _price)
		{
				// The check is strict, so equal coins are enough: 100 coins buy a buzz priced 100.
				// No coins are taken here; the price travels on the ActivateBuzz event.
				if (SaveManager.loadValueInt (DataKeys.COINS) < _price) {
						checkBuzzButtonToggle ();
						Lantalin.dispatchEvent (new PEventObject(PEvent.NoCoins));
				} else {
						Lantalin.dispatchEvent (new BuzzPEventObject(PEvent.ActivateBuzz , _buzzType , _price));
						updateTitleText (activatedBuzz);
				}
		}

		private void activateBuzz (BuzzType _buzzType)
		{
				activatedBuzz = _buzzType;
				checkBuzzButtonToggle ();
		}

		private void checkBuzzButtonToggle ()
		{
		}

		private void setBackButtonEvent (PEventObject _event)
		{
				// The button only exists 0.25 s after EnterShop, so an early call is skipped;
				// createBackButton then sets BackToMenu itself.
				if (this.backButton == null)
						return;

				backButton.setEvent (_event);
		}

		private void removeBackButton ()
		{
				T2D.safeDestroy (ref backButton);
		}

		private IEnumerator createBackButton ()
		{
				yield return new WaitForSeconds(.25f);
				backButton = this.gameObject.AddComponent<T2DEventButton>();
				backButton.setEntity (T2DSpriteFrames.getFrame (16));
				// Places the button 50 units in from the left screen edge: with a 1024-pixel
				// screen and a scale factor of 1, x is -512 + 50 = -462.
				backButton.setPosition (new Vector3 (-Screen.width * 0.5f * Lantalin.screenInverseScaleFactor + 50, 0, 0));
				backButton.setTouchMultiplier (2.5f);
				backButton.tweenIn ();
				setBackButtonEvent (new PEventObject(PEvent.BackToMenu));
		}

		private IEnumerator removeShop ()
		{
				T2D.safeDestroy (ref goButton);
				T2D.safeDestroy (ref labelText1);
				T2D.safeDestroy (ref labelText2);
				T2D.safeDestroy (ref labelText3);
				T2D.safeDestroy (ref titleText);
				T3D.safeDestroy (ref buzzCan1);
				T3D.safeDestroy (ref buzzCan2);
				T3D.safeDestroy (ref buzzCan3);

				// The content goes at once; the container tweens out after 0.1 s and is destroyed
				// 0.1 s later.
				yield return new WaitForSeconds(.1f);

				if (shopContainer != null) {
						shopContainer.tweenOutPosition();
				}

				yield return new WaitForSeconds(.1f);

				T2D.safeDestroy (ref shopContainer);
		}

		private IEnumerator showShop ()
		{
				// The cans, container, title and go button are each skipped when they already
				// exist, so showShop can run again after CloseStoreKit without duplicates. The
				// cans appear 0.075 s apart.
				createBuzzButton (ref buzzCan1 , 1 , BuzzType.Nrg );
				yield return new WaitForSeconds(0.075f);
				createBuzzButton (ref buzzCan2 , 2 , BuzzType.Xpl );
				yield return new WaitForSeconds(0.075f);
				createBuzzButton (ref buzzCan3 , 3 , BuzzType.Lck );
				yield return new WaitForSeconds(.25f);

				if (shopContainer == null) {
						shopContainer = T2D.createSprite (T2DSpriteFrames.getFrame (20), POSITION_SHOP_CONTAINER , 0f , 0);
						shopContainer.tweenInPosition();
				}

				yield return new WaitForSeconds(.1f);

				createLabelText (ref labelText1 , 1);
				createLabelText (ref labelText2 , 2);
				createLabelText (ref labelText3 , 3);

				if (titleText == null)
					titleText = T2DString.createString<T2DString> ("buzz up?", new Vector3 (0f, 175f, 0f), 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);

				if (goButton == null) {
						goButton = this.gameObject.AddComponent<T2DStateButton>();
						goButton.setStateTo(LantalinState.Game);
						goButton.setEntity(T2DSpriteFrames.getFrame(T2DSpriteFrames.GoButton));
						goButton.setPosition (new Vector3 (0f, -264f, 0));
						goButton.tweenIn();
				}
		}
		private void UpdateNoCoinsTitle() {
			titleText.bounceOnceFast (0f);
			titleText.setText ("no coins?");

		}
		private void updateTitleText (BuzzType _t)
		{
				if (titleText == null)
						return; // Something went a little wrong here

				switch (_t) {
				case BuzzType.None:
						titleText.setText ("buzz up?");
						titleText.bounceOnceFast (0f);
						break;

				case BuzzType.Nrg:
						titleText.setText ("FASTER ACTION");
						titleText.bounceOnceFast (0f);
						break;

				case BuzzType.Xpl:
						titleText.setText ("EXPLOSIVE DESTRUCTION");
						titleText.bounceOnceFast (0f);
						break;

				case BuzzType.Lck:
						titleText.setText ("LUCKY MOMENTS");
						titleText.bounceOnceFast (0f);
						break;
				}
		}

		private void createLabelText (ref T2DString _entity, int _number)
		{
				// For _number 1 to 3 this reads cost index 0 to 2 and places the labels at x -250,
				// 0 and 250.
				T2D.safeString<T2DString> (ref _entity, "$" + Constants.WEAPON_ACTIVATION_COST [_number - 1], new Vector3 (-500f + 250f * _number, -165f, 0f), 0.5f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
		}

		private void createBuzzButton (ref GameObject _entity, int _number, BuzzType _buzzType)
		{
				if (_entity == null) {
						// The cans sit at x -1.95, 0 and 1.95 for _number 1 to 3, from objects
						// named "Buzz1" to "Buzz3". Each toggle is given a ConfirmBuzzActivation
						// event carrying type and price, plus a DeActivateBuzz event.
						_entity = T3D.instantiate ("Buzz" + _number, new Vector3 (-3.9f + _number * 1.95f, 1f, 5f));
						T3D.makeRotating (_entity, new Vector3 (0f, 20f, 0f));
						T3D.makeFloating (_entity, new Vector3 (0f, .00075f, 0f), .75f);
						T3D.makeToggleButton (_entity, new BuzzPEventObject (PEvent.ConfirmBuzzActivation, _buzzType, Constants.WEAPON_ACTIVATION_COST [_number - 1]), new PEventObject (PEvent.DeActivateBuzz));
				}
		}

		private IEnumerator createTutorial ()
		{
				tutorialUIText = T2DString.createString<T2DString> ("Use coins\nto Buzz Up", Vector3.zero, 0.8f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
				tutorialUIText.tweenAnnouncementAndRemoval (Vector3.zero, 2.5f);

				// The wait matches the 2.5 s announcement tween, so the shop starts as the text
				// leaves.
				yield return new WaitForSeconds(2.5f);

				StartCoroutine (showShop ());
		}

		private void removeTutorial ()
		{
				// ExitShop calls this in case the tutorial text is still up. The StopAllCoroutines
				// call before it also keeps createTutorial from showing the shop.
				T2D.safeDestroy (ref tutorialUIText);
		}
}
