/*
 * Stacks full-screen 2D effect components on this GameObject in response to game events: a tinted
 * solid background, white flashes and coloured animated screen borders. Persistent effects are
 * held in fields. showBackground creates one only when its field is null, and hideBackground fades
 * it out and nulls the field, so an effect must be hidden before it can be shown again. The border
 * colour follows the active modes: cyan for double points takes precedence over magenta for
 * frenzy. Each mode event rechecks both, so the end of one mode restores the other's border.
 * Flashes are separate components that are not stored.
 */
using UnityEngine;

public class BackgroundModule : AbstractModule
{
    private const float ALPHA_SUNSHINE = 0.2f;
    private const float ALPHA_SOLID_MENU = 0.45f;
    private const float ALPHA_SOLID_INGAME = 0.45f;
    private const float ALPHA_SOLID_DAMAGE = 1f;

    private T2DScreenBorders screenBorders;
    private T2DBackground backgroundSolid;
    private T2DBackground backgroundGradientIn;
    private T2DBackground backgroundGradientOut;
    private T2DTopScreenBorder topScreenBorder;

    public BackgroundModule() : base() {}

    public override void handleEvent(PEventObject _thisEvent)
    {
        switch (_thisEvent.m_event) {
        case PEvent.EnterMenu:
            // There is no fade duration, so the background appears at once; if one is already
            // showing, nothing changes.
            showBackground(ref backgroundSolid, T2DSpriteFrames.getFrame(T2DSpriteFrames.BackgroundSolid), Color.black, ALPHA_SOLID_MENU);
            break;
        case PEvent.ExitMenu:
            break;

        case PEvent.ExitGame:
            StopAllCoroutines();
            hideBackground(ref backgroundGradientIn);
            break;

        case PEvent.StartTutorial:
            // Hide backgrounds
            hideBackgrounds(0.1f);
            // Flash screen
            flashScreen(Color.white);
            break;
        case PEvent.EnterGame:
        case PEvent.ExitTutorial:
            // Fades in over 0.5 s and drops any border left from the previous session.
            showBackground(ref backgroundSolid, T2DSpriteFrames.getFrame(T2DSpriteFrames.BackgroundSolid), Color.black, ALPHA_SOLID_MENU, 0.5f);
            hideScreenBorders();
            break;

        case PEvent.StartGame:
            // Hide backgrounds
            hideBackgrounds(0.1f);
            // Flash screen
            flashScreen(Color.white);
            break;

        case PEvent.GameOver:
            StopAllCoroutines();
            hideScreenBorders();
            // Hiding with zero duration nulls backgroundSolid first, so the showBackground call
            // below creates a new one instead of returning early.
            hideBackgrounds(0);

            showBackground(ref backgroundSolid, T2DSpriteFrames.getFrame(T2DSpriteFrames.BackgroundSolid), Color.black, ALPHA_SOLID_MENU, 0.1f);
            break;

        case PEvent.Pause:
            StopAllCoroutines();
            hideScreenBorders();
            hideBackgrounds();

            // The old background was just released, so this creates a fresh one that fades in over
            // 0.25 s.
            showBackground(ref backgroundSolid, T2DSpriteFrames.getFrame(T2DSpriteFrames.BackgroundSolid), Color.black, ALPHA_SOLID_MENU, 0.25f);

            break;

        case PEvent.Resume:
            hideBackgrounds(0.25f);

            // Double points is checked first, so cyan wins when both modes are active.
            if (CollectableDoublePoints.isActive()) {
                showScreenBorders(Color.cyan, true);
            } else if (Frenzy.isInFrenzy()) {
                showScreenBorders(Color.magenta, true);
            }
            break;

        case PEvent.EnterFrenzy:
            // The magenta border is skipped while double points already shows cyan.
            if (!CollectableDoublePoints.isActive()) {
                showScreenBorders(Color.magenta, true);
            }

            // Flash screen
            flashScreen(Color.white);
            break;
        case PEvent.ExitFrenzy:
            StopAllCoroutines();
            if (!CollectableDoublePoints.isActive()) {
                hideScreenBorders();
            }

            // Flash screen
            flashScreen(Color.white);
            break;

        case PEvent.DoublePointsStarted:
            // Flash screen
            flashScreen(Color.white);

            hideScreenBorders();
            // Replaces any magenta frenzy border with cyan.
            showScreenBorders(Color.cyan, true);
            break;
        case PEvent.DoublePointsEnded:
            // Flash screen
            flashScreen(Color.white);

            hideScreenBorders();

            // When double points ends during a frenzy, the magenta border returns.
            if (Frenzy.isInFrenzy()) {
                showScreenBorders(Color.magenta, true);
            }
            break;

        case PEvent.TimerSleepStarted:
            // The border is removed while the timer sleeps. TimerSleepEnded restores it by the
            // same precedence as Resume.
            if (Frenzy.isInFrenzy() || CollectableDoublePoints.isActive()) {
                hideScreenBorders();
            }
            break;
        case PEvent.TimerSleepEnded:
            if (CollectableDoublePoints.isActive()) {
                showScreenBorders(Color.cyan, true);
            } else if (Frenzy.isInFrenzy()) {
                showScreenBorders(Color.magenta, true);
            }
            break;

        case PEvent.ScreenSwitched:
            IntPEventObject isThisEvent = (IntPEventObject)_thisEvent;
            if(isThisEvent.m_int == Constants.SCREEN_INT_MAIN ) {
                // Was welcome
            }

            break;

        case PEvent.PreScreenShotEffects:
            // The flash is drawn before the screenshot effects run.
            flashScreen(Color.white);
            break;
        }
    }

    // Background colours, creation and destruction methods
    // -----------------------------------------------------

    private void showBackground(ref T2DBackground _targetEffect, T2DSpriteFrame _spriteFrame, Color _color, float _alpha, float _tweenDuration = 0)
    {
        // An existing effect is neither recoloured nor refaded. ref lets this method store the new
        // component in the caller's field.
        if (_targetEffect != null) return;
        _targetEffect = gameObject.AddComponent<T2DBackground>();
        _targetEffect.setSpriteFrame(_spriteFrame);
        _targetEffect.setColor(_color);
        _targetEffect.fadeIn(_alpha, _tweenDuration);
        _targetEffect.setRotation(0.05f);
    }

    private void hideBackgrounds(float _tweenDuration = 0)
    {
        hideBackground(ref backgroundSolid, _tweenDuration);
        hideBackground(ref backgroundGradientIn, _tweenDuration);
        hideBackground(ref backgroundGradientOut, _tweenDuration);
    }

    private void hideBackground(ref T2DBackground _targetEffect, float _tweenDuration = 0)
    {
        if (_targetEffect == null) return;
        // The component handles its own fade and removal. Nulling the field at once allows a new
        // background to be created while the old one is still fading.
        _targetEffect.fadeOutAndDestroy(_tweenDuration);
        _targetEffect = null;
    }

    // Borders colours and creation / destruction methods
    // --------------------------------------------

    private void showScreenBorders(Color _color, bool _animate)
    {
        // Borders are created only on performance tiers above 1. Otherwise screenBorders stays
        // null, and hideScreenBorders does nothing.
        if (TheDevice.performanceTier > 1) {
            // Replaces any existing border so borders never stack.
            hideScreenBorders();
            screenBorders = gameObject.AddComponent<T2DScreenBorders>();
            screenBorders.setColor(_color);
            screenBorders.setAnimate(_animate);
        }
    }

    private void flashScreen(Color _color)
    {
        // A new component is added on each call and is not kept in any field.
        gameObject.AddComponent<T2DBackground>().flash(_color);
    }

    // Not used but kept for legacy support
    private void showTopScreenBorder(Color _color)
    {
        hideTopScreenBorder();
        topScreenBorder = gameObject.AddComponent<T2DTopScreenBorder>();
        topScreenBorder.setColor(_color);
    }

    // Not used but kept for legacy support
    private void hideTopScreenBorder()
    {
        if (topScreenBorder == null) return;
        topScreenBorder.destroy();
        topScreenBorder = null;
    }

    private void hideScreenBorders()
    {
        // Safe to call repeatedly; after the first call the field is null and the method returns.
        if (screenBorders == null) return;
        screenBorders.destroy();
        screenBorders = null;
    }
}
