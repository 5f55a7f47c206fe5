/*
 * Moves a 3D character model between menu, game, side-screen, pause and splash poses in response
 * to PEvent messages. Awake creates the model, hides it by scaling it to zero, sets the wrap modes
 * of its clips and keeps its T3DScreenListener, which handleEvent registers or unregisters as the
 * menu is entered or left. Each transition coroutine plays an out clip, waits for it, then moves
 * and rescales the model before playing an in clip; the menu transition can also turn on idling.
 * While idle is set, Update picks idle clips at nextIdleAnimationTime, except in the Game and Shop
 * states. Clips are started through playAnimation, crossFadeAnimation or crossFadeQueuedAnimation,
 * which skip missing clips and broadcast an AvatarAnimation event naming the clip.
 */
using UnityEngine;
using System.Collections;

//============================================================================

public class AvatarModule : AbstractModule
{
    //-----------------------------------------------------------------
    // PUBLIC/PRIVATE VARIABLES
    //--------------------------------------------------------------------

    private float lookSpeed = 10;
    /// <summary>
    /// Crossfade length for the next idle pick. Update sets it back to 0.4 after each pick, and the
    /// Fanfare case raises it to 0.5 for the first pick after a fanfare.
    /// </summary>
    private float nextIdleAnimationCrossfade = 0.4f;

    /// <summary>
    /// Set by transitionToGame; transitionToAdditionalScreens writes the same values inline.
    /// </summary>
    private readonly Vector3 inGamePosition = new Vector3(0, 1.7f, 2f);
    /// <summary>
    /// Set by transitionToMenu just before the in clip plays and the saved scale is restored.
    /// </summary>
    private readonly Vector3 inMenuPosition = new Vector3(0, 0.74f, 2f);
    /// <summary>
    /// Only its z value of 300 is read, as the depth of the points returned by the two convert
    /// methods.
    /// </summary>
    private Vector3 defaultLookPosition = new Vector3( 0,  0, 300);

    /// <summary>
    /// Stays null if instantiation fails, in which case Awake destroys this component.
    /// </summary>
    private GameObject avatar = null;
    private Transform avatarHead;
    private Vector3 originalScale;
    /// <summary>
    /// Quaternion.identity marks "not yet set" for LookAt, whose first call seeds it from the
    /// head's current rotation.
    /// </summary>
    private Quaternion prevRotation = Quaternion.identity;
    private Quaternion restRotation;
    /// <summary>
    /// Screen point at the horizontal centre and 80% of the way up the viewport, computed once in
    /// Awake; countdown turns the head toward it.
    /// </summary>
    private Vector3 restLookPosition;
    /// <summary>
    /// Regular idle pool. With one entry, every regular pick is the same clip.
    /// </summary>
    private string[] idleAnimations = {
        "menuIdleLoop1"
    };
    /// <summary>
    /// Every third idle pick draws from this pool instead.
    /// </summary>
    private string[] idleSpecialAnimations = {
        "menuIdleSpecial1",
        "menuIdleSpecial2"
    };
    /// <summary>
    /// Set by PrepareFanfare and used by the next EnterMenu, which passes it to transitionToMenu
    /// and then clears it.
    /// </summary>
    private bool prepareFanfare = false;
    /// <summary>
    /// Whether the avatar is in its main-menu pose. ScreenSwitched checks it so a transition runs
    /// only when that pose actually changes.
    /// </summary>
    private bool inMenuState = false;
    /// <summary>
    /// While true, Update keeps choosing idle clips.
    /// </summary>
    public bool idle;
    private float nextIdleAnimationTime;
    /// <summary>
    /// Emptied whenever idle is false, so the first pick after idling resumes never counts as a
    /// repeat.
    /// </summary>
    private string currentIdleAnimation;
    /// <summary>
    /// Counts idle picks since the last special one.
    /// </summary>
    private int idleSpecialCounter = 0;
    private T3DScreenListener container;

    //--------------------------------------------------------------------
    // CONSTRUCTOR
    //-------------------------------------------------------------------
    public AvatarModule() : base()
    {
    }

    //======================================================================
    // AWAKE
    //======================================================================
    public override void Awake()
    {
        base.Awake();

        // Instatiate our artist's character model
        avatar = T3D.instantiate("Avatar");
        // Destroy(this) removes only this component. The return skips the rest of Awake, which all
        // reads avatar.
        if (avatar == null) { Destroy(this); return; }

        // Example: on a 1000 by 2000 pixel screen this gives (500, 1600).
        restLookPosition = Camera.main.ViewportToScreenPoint(new Vector3(0.5f, 0.8f, 0));

        // Needs the instantiated model to be named Avatar and to contain this bone path.
        avatarHead = GameObject.Find("Avatar/Armature/Bust/Head").transform;

        // Reset its scale, since we are showing it as completely unscaled
        originalScale = avatar.transform.localScale;
        // At zero scale the model stays active but cannot be seen until transitionToMenu restores
        // originalScale.
        avatar.transform.localScale = Vector3.zero;

        // Configure the animations
        avatar.animation["menuUnpause"].wrapMode = WrapMode.Once;
        // Once makes each listed clip play a single time and stop. Clips not set here, such as the
        // idle, pause and tap-hold loops, keep the wrap mode of the asset.
        avatar.animation["menuTransitionIn"].wrapMode = WrapMode.Once;
        avatar.animation["menuTransitionOut"].wrapMode = WrapMode.Once;
        avatar.animation["gameScore1"].wrapMode = WrapMode.Once;
        avatar.animation["gameScoreFrenzy"].wrapMode = WrapMode.Once;
        avatar.animation["menuCountdown"].wrapMode = WrapMode.Once;
        avatar.animation["menuEnterWelcome"].wrapMode = WrapMode.Once;
        avatar.animation["menuIdleSpecial1"].wrapMode = WrapMode.Once;
        avatar.animation["menuIdleSpecial2"].wrapMode = WrapMode.Once;
        avatar.animation["menuBoostSelected"].wrapMode = WrapMode.Once;
        avatar.animation["menuNoCoins"].wrapMode = WrapMode.Once;
        avatar.animation["menuScoring"].wrapMode = WrapMode.Once;
        avatar.animation["menuFanfareHighscore"].wrapMode = WrapMode.Once;
        avatar.animation["menuFanfareNormal1"].wrapMode = WrapMode.Once;
        avatar.animation["menuFanfareNormal2"].wrapMode = WrapMode.Once;
        avatar.animation["menuFanfareNormal3"].wrapMode = WrapMode.Once;
        avatar.animation["menuFanfareRich"].wrapMode = WrapMode.Once;
        // PingPong plays the tutorial loop forward, then backward, repeatedly.
        avatar.animation["menuTutorialLoop"].wrapMode = WrapMode.PingPong;

        // Moves the model with the 2D container's scroll. handleEvent toggles it so the model
        // follows the container only in the menu pose.
        container = avatar.GetComponent<T3DScreenListener>();
    }

    //============================================================================

    public override void handleEvent(PEventObject thisEvent)
    {
        // The transition cases call StopAllCoroutines before starting their coroutine, so only one
        // transition runs and any pending delayed idle replay is cancelled.
        switch (thisEvent.m_event) {
        case PEvent.EnterMenu:
            // prepareFanfare is passed by value into transitionToMenu before it is cleared below,
            // so the coroutine keeps the flag while the next EnterMenu starts without it.
            showAvatar();
            // Stop all activity
            StopAllCoroutines();
            // Transition to the menu
            StartCoroutine(transitionToMenu(this.prepareFanfare));
            // Reset fanfare prep
            this.prepareFanfare = false;
            container.EnableContainer();
            this.inMenuState = true;
            break;

        // Preloaded a fanfare which should play after we transition into the menu:
        case PEvent.PrepareFanfare:
            // Mark that we should use a fanfare
            this.prepareFanfare = true;
            // Only sets the flag. Nothing plays until the next EnterMenu.
            break;
        
        case PEvent.ExitMenu:
            this.inMenuState = false;
            StopAllCoroutines();
            StartCoroutine(transitionToGame());
            container.DisableContainer();
            break;

        case PEvent.ScreenSwitched:
            // The cast requires the sender to use IntPEventObject for this event; any other type
            // throws InvalidCastException.
            IntPEventObject isThisEvent = (IntPEventObject)thisEvent;
            // Handle slide left OR slide right events
            if (isThisEvent.m_int == Constants.SCREEN_INT_ACHIEVEMENTS) {
                // Both side screens run the same transition. Because inMenuState is cleared,
                // moving from achievements to leaderboards does not restart it.
                if (inMenuState) {
                    StopAllCoroutines();
                    StartCoroutine(transitionToAdditionalScreens());
                    container.DisableContainer();
                    inMenuState = false;
                }
            } else if (isThisEvent.m_int == Constants.SCREEN_INT_LEADERBOARDS) {
                if (inMenuState) {
                    StopAllCoroutines();
                    StartCoroutine(transitionToAdditionalScreens());
                    container.DisableContainer();
                    inMenuState = false;
                }
            } else if (isThisEvent.m_int == Constants.SCREEN_INT_MAIN) {
                // Returning to the main screen from a side screen never plays a fanfare, and it
                // turns idling back on through transitionToMenu(false).
                if (!inMenuState) {
                    StopAllCoroutines();
                    StartCoroutine(transitionToMenu(false));
                    prepareFanfare = false;
                    container.EnableContainer();
                    inMenuState = true;
                }
            }
            break;

        // hideAvatar deactivates the model and also stops every coroutine of this module.
        case PEvent.EnterShop:
        case PEvent.StartGame:
            hideAvatar();
            break;
        case PEvent.ExitGame:
            showAvatar();
            break;

        case PEvent.DiscButtonPress:
            // Turning idle off keeps Update from replacing the hold loop with an idle clip.
            StopAllCoroutines();
            idle = false;
            crossFadeAnimation("menuTapHoldLoop", 0.6f);
            break;
        case PEvent.DiscButtonReleaseOutside:
            // nextIdleAnimationTime may already be past, so Update can pick a new idle clip on the
            // next frame and replace this crossfade.
            idle = true;
            crossFadeAnimation("menuIdleLoop1", 0.2f);
            break;

        case PEvent.StartUpdatingScores:
            crossFadeAnimation("menuScoring", 0.1f);
            break;

        case PEvent.Fanfare:
            IntPEventObject foInt = (IntPEventObject)thisEvent;
            // Check for normal or super fanfare (or mega)
            string animation = "menuFanfareNormal" + Random.Range(1, 4).ToString();
            float fanfareOverWait = 0.3f;
            // Coins and highscore values replace the random pick. Any other value keeps the normal
            // fanfare with a 0.3 s fade.
            switch (foInt.m_int) {
                case Constants.FANFARE_INT_COINS:
                    animation = "menuFanfareRich";
                    fanfareOverWait = 0.2f;
                    break;
                case Constants.FANFARE_INT_HIGHSCORE:
                    animation = "menuFanfareHighscore";
                    fanfareOverWait = 0.3f;
                    break;
                default: break; // Mini fanfare etc
            }

            // Do the animations
            crossFadeAnimation(animation, fanfareOverWait);
            // Manually approximate transition rate 
            nextIdleAnimationCrossfade = 0.5f;
            // Example: a 3 s clip started at Time.time 10 schedules the next idle pick for 12.5,
            // so its 0.5 s crossfade ends as the fanfare does. FanfareHighlight is scheduled at
            // 2.01 s and FanfareOver at 3 s.
            float overLength = avatar.animation[animation].length;
            nextIdleAnimationTime = Time.time + overLength - nextIdleAnimationCrossfade;

            // Dispatch a fanfare highlight event 2/3 into it
            dispatchDelayedEvent( overLength*0.67f, new PEventObject(PEvent.FanfareHighlight));
            // And a fanfare oving event when done
            dispatchDelayedEvent( avatar.animation[animation].length, new PEventObject(PEvent.FanfareOver));
            // Lets Update follow the fanfare with idle clips once nextIdleAnimationTime is
            // reached.
            idle = true;
            break;

        case PEvent.ResetApplication:
            StopAllCoroutines();
            StartCoroutine(transitionToSplash());
            break;

        case PEvent.Pause:
            showAvatar();
            // The 3 s fade gives a slow blend into the pause loop.
            crossFadeAnimation("menuPauseLoop", 3f);
            break;
        case PEvent.Resume:
            hideAvatar();
            crossFadeAnimation("menuUnpause", 0.2f);
            // CompleteOthers holds the game idle loop until the unpause clip finishes, then blends
            // it in over 1 s.
            crossFadeQueuedAnimation("gameIdleLoop1", 1, QueueMode.CompleteOthers);
            break;
        case PEvent.StartCountdown:
            StartCoroutine(countdown());
            break;
        }
    }
    
    //============================================================================
    public void Update()
    {
        // In Game and Shop states idling is suspended, but idle keeps its value for when the state
        // changes.
        if (Lantalin.instance.state == LantalinState.Game ||
            Lantalin.instance.state == LantalinState.Shop) {
            return;
        }

        // Do the idling!
        if (idle && Time.time >= nextIdleAnimationTime) {
            string chosenAni = idleAnimations[Random.Range(0, idleAnimations.Length)];
            
            // Counts 1 and 2 use the regular pool. Count 3 uses the special pool and resets to 0.
            idleSpecialCounter++;
            if (idleSpecialCounter > 2) {
                chosenAni = idleSpecialAnimations[Random.Range(0, idleSpecialAnimations.Length)];
                idleSpecialCounter = 0;
            }

            // A repeat of the current clip is restarted with Play after a wait of the crossfade
            // length, and the next pick comes one full clip length later. A different clip is
            // crossfaded at once, and the next pick comes crossfade-seconds before it ends. For
            // example, a 4 s clip with a 0.4 s fade gives the next pick 3.6 s later.
            if (chosenAni == currentIdleAnimation) {
                StartCoroutine(playAnimation(chosenAni, nextIdleAnimationCrossfade));
                nextIdleAnimationTime = Time.time + avatar.animation[chosenAni].length;
            } else {
                crossFadeAnimation(chosenAni, nextIdleAnimationCrossfade);
                nextIdleAnimationTime = Time.time + avatar.animation[chosenAni].length - nextIdleAnimationCrossfade;
            }

            currentIdleAnimation = chosenAni;
            nextIdleAnimationCrossfade = 0.4f;
        } else if (!idle) {
            currentIdleAnimation = string.Empty;
        }
    }

    /// <summary>
    /// Turns the head one smoothing step toward a screen point. The point is converted to world
    /// space, shifted 500 down on y, mirrored through the origin, and then placed 400 beyond the
    /// head on z.
    /// </summary>
    private void LookAt(Vector3 touchPosition)
    {
        Vector3 lookAt = Camera.main.ScreenToWorldPoint(touchPosition);
        lookAt.y -= 500;
        lookAt *= -1;
        lookAt.z = avatarHead.position.z;
        lookAt.z += 400;

        // If prevRotation has not been set, set it as the current rotation to avoid snapping
        if (prevRotation == Quaternion.identity) {
            prevRotation = avatarHead.rotation;
        }

        Quaternion rotationAmount = Quaternion.LookRotation(lookAt - avatarHead.position, Vector3.right);
        // At 60 fps the factor is 10/60 ≈ 0.17, so each call covers about a sixth of the remaining
        // turn.
        prevRotation = Quaternion.Slerp(prevRotation, rotationAmount, Time.deltaTime * lookSpeed);
        avatarHead.rotation = prevRotation;
    } 

    /// <summary>
    /// Returns a point mirrored around the avatar's x and y, at depth defaultLookPosition.z, scaled
    /// by Lantalin.screenInverseScaleFactor.
    /// </summary>
    private Vector3 convertTouchToWorld(Vector3 position)
    {
        // takes the center of the screen as the point of origin
        Vector3 screenTouchPos = Vector3.zero;
        // Subtracts the full screen size, unlike convertLantalinToWorld which subtracts half.
        screenTouchPos = Camera.mainCamera.WorldToScreenPoint(position) - new Vector3(Screen.width, Screen.height, 0);
        screenTouchPos *= Lantalin.screenInverseScaleFactor;


        return new Vector3(-screenTouchPos.x + avatar.transform.position.x,
               -screenTouchPos.y + avatar.transform.position.y, defaultLookPosition.z);
    }

    private Vector3 convertLantalinToWorld(Vector3 position)
    {
        // takes the center of the screen as the point of origin
        Vector3 screenTouchPos = Vector3.zero;
        // Subtracting half the screen size makes the screen centre map to the avatar's own x and
        // y.
        screenTouchPos = Camera.mainCamera.WorldToScreenPoint(position) - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        screenTouchPos *= Lantalin.screenInverseScaleFactor;


        return new Vector3(-screenTouchPos.x + avatar.transform.position.x,
               -screenTouchPos.y + avatar.transform.position.y, defaultLookPosition.z);
    }

    //============================================================================

    private IEnumerator countdown()
    {
        // If the model, its animation component or the clip is missing, the coroutine ends before
        // anything plays.
        if (avatar == null || avatar.animation == null || avatar.animation["menuCountdown"] == null) yield break;

        crossFadeAnimation("menuCountdown", 0.4f);

        // The wait uses the clip length rather than the clip's play state, so the game idle loop
        // follows after exactly that long.
        yield return new WaitForSeconds(avatar.animation["menuCountdown"].length);

        playAnimation("gameIdleLoop1");
        LookAt(restLookPosition);
    }

    //========================================================================

    private void showAvatar()
    {
        // Skips the recursive activation when the model is already active.
        if (avatar.active) return;
        avatar.SetActiveRecursively(true);
    }

    private void hideAvatar()
    {
        if (avatar.active == false) return;
        avatar.SetActiveRecursively(false);
        // A hidden avatar therefore never finishes a pending transition, countdown or delayed idle
        // replay.
        StopAllCoroutines();
    }

    private IEnumerator transitionToMenu(bool transitionToFanfare)
    {
        // Wait for the avatar to get off-screen
        crossFadeAnimation("menuTransitionOut", 0.1f);
        // Only after the out clip has run is the model moved, so the jump happens while it is
        // off-screen.
        yield return new WaitForSeconds(avatar.animation["menuTransitionOut"].length);
        avatar.transform.position = inMenuPosition;
        // Restores the scale saved in Awake. After startup, this is where the model first becomes
        // visible.
        avatar.transform.localScale = originalScale;
        playAnimation("menuTransitionIn");

        yield return new WaitForSeconds(avatar.animation["menuTransitionIn"].length);
        // The fanfare path leaves idle unchanged. The later Fanfare event turns idling on.
        if (transitionToFanfare) {
                crossFadeAnimation("menuCoining", 0.1f);
        } else {
            playAnimation("menuEnterWelcome");
            idle = true;  // Enable idling
            // Example: for a 5 s welcome clip the first idle pick comes 4.6 s later, matching the
            // default 0.4 s crossfade.
            nextIdleAnimationTime = Time.time + avatar.animation["menuEnterWelcome"].length - 0.4f;
        }
    }

    private IEnumerator transitionToGame()
    {
        crossFadeAnimation("menuTransitionOut", 0.1f);
        yield return new WaitForSeconds(avatar.animation["menuTransitionOut"].length);
        avatar.transform.position = inGamePosition;
        // In game the model is shown at half scale, at inGamePosition.
        avatar.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        playAnimation("menuTransitionIn");
    }

    private IEnumerator transitionToAdditionalScreens()
    {
        idle = false;

        crossFadeAnimation("menuTransitionOut", 0.1f);
        yield return new WaitForSeconds(avatar.animation["menuTransitionOut"].length);
        avatar.transform.position = new Vector3(0, 1.7f, 2);
        avatar.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        playAnimation("menuTransitionIn");

        // Resumes 0.2 s before the in clip ends so gameScore1 fades in over its tail.
        yield return new WaitForSeconds(avatar.animation["menuTransitionIn"].length - 0.2f);

        crossFadeAnimation("gameScore1", 0.1f);
        // The shop loop waits for gameScore1 to complete before blending in.
        crossFadeQueuedAnimation("menuShopLoop", 0.3f, QueueMode.CompleteOthers);
    }

    private IEnumerator transitionToSplash()
    {
        crossFadeAnimation("menuTransitionOut", 0.1f);
        yield return new WaitForSeconds(avatar.animation["menuTransitionOut"].length);
        // Hidden by zero scale while staying active. Idling stops so Update will not animate it.
        avatar.transform.localScale = Vector3.zero;
        idle = false;
    }

    /// <summary>
    /// Delayed form used by Update to replay the current idle clip after the crossfade length.
    /// </summary>
    private IEnumerator playAnimation(string _animation, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        playAnimation(_animation);
    }

    private void playAnimation(string _animation)
    {
        if (avatar == null) return;
        if (avatar.animation == null) return;
        if (avatar.animation[_animation] == null) return;

        avatar.animation.Play(_animation);

        // Each started clip is broadcast by name, so other modules can react to the avatar's
        // current animation.
        Lantalin.dispatchEvent(new MessagePEventObject(PEvent.AvatarAnimation, _animation));
    }

    private void crossFadeAnimation(string _animation, float _fadeLength)
    {
        if (avatar == null) return;
        if (avatar.animation == null) return;
        if (avatar.animation[_animation] == null) return;

        // CrossFade fades out the other playing clips over the same length.
        avatar.animation.CrossFade(_animation, _fadeLength);

        Lantalin.dispatchEvent(new MessagePEventObject(PEvent.AvatarAnimation, _animation));
    }

    private void crossFadeQueuedAnimation(string _animation, float _fadeLength, QueueMode _queueMode)
    {
        if (avatar == null) return;
        if (avatar.animation == null) return;
        if (avatar.animation[_animation] == null) return;

        // The queue mode decides whether the clip waits for others to complete before fading in.
        avatar.animation.CrossFadeQueued(_animation, _fadeLength, _queueMode);

        Lantalin.dispatchEvent(new MessagePEventObject(PEvent.AvatarAnimation, _animation));
    }

}//=============================================================================
