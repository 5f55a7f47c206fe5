/*
 * Runs a power-up pickup that starts a double-size bonus shared by every pickup through static
 * state. On collect it raises BonusSizeStarted, sets the shared flag, posts a text effect and a
 * started event, hides its renderer and arms its own timer. Freeze-time events pause or resume
 * that timer while the bonus is on, and game end or exit ends the bonus early. Only the most
 * recently collected pickup clears the flag and raises the end events, but every pickup destroys
 * its own object when it ends.
 */
using UnityEngine;
using System;

public class CollectableDoubleSize : PowerUpItem
{

    /// <summary>
    /// Base bonus length given to the timer; collect adds the saved "UiSuperSize" value, so a saved
    /// 3 gives 5 + 3 = 8.
    /// </summary>
    public const int DOUBLE_SIZE_LENGTH = 5;

    /// <summary>
    /// Raised before isEnabled is set, so a handler that calls isActive() still sees the old value.
    /// </summary>
    public static event Action BonusSizeStarted = delegate { };
    /// <summary>
    /// Raised only from the latest pickup's endBonusSize.
    /// </summary>
    public static event Action BonusSizeEnded = delegate { };

    /// <summary>
    /// Static, so the state is shared by all double size pickups.
    /// </summary>
    private static bool isEnabled = false;

    /// <summary>
    /// The pickup collected last; only its end ends the shared bonus.
    /// </summary>
    private static CollectableDoubleSize latest;

    private Renderer m_renderer;

    private Timer bonusSizeTimer;

    /// <summary>
    /// Every subscription made here is removed in OnDestroy; the new Action wrappers there still
    /// match, because delegate equality compares target and method.
    /// </summary>
    public override void Awake()
    {
        GameModule.gameEnded += new Action(onGameEnded);
        GameModule.exitGame += new Action(onGameEnded);
        CollectableBonusTime.FreezeTimeStarted += new Action(onTimeStop);
        CollectableBonusTime.FreezeTimeEnded += new Action(onTimeResume);
        m_renderer = GetComponentInChildren<Renderer>();
        // Each pickup has its own Timer component, so pickups collected close together run
        // independent countdowns.
        bonusSizeTimer = gameObject.AddComponent<Timer>();
        base.Awake();
    }

    public override void collect(GameObject _collector)
    {
        BonusSizeStarted();
        isEnabled = true;
        latest = this;
        Lantalin.dispatchEvent(new EffectTextPEventObject(PEvent.EffectText, "DOUBLE SIZE", FontColor.Gold, 1.0f, FAlign.CENTER, FAlign.CENTER, EffectTextStyle.Default, Constants.EFFECT_PRIORITY_POWERUP));
        Lantalin.dispatchEvent(new PEventObject(PEvent.DoubleSizeStarted));
        // A second pickup taken during the bonus becomes latest; when the first one's timer fires,
        // it only destroys its own object, so the bonus lasts until the second timer ends.
        bonusSizeTimer.setTimer(DOUBLE_SIZE_LENGTH + SaveManager.loadValueInt("UiSuperSize"), endBonusSize, false);
        // The object stays alive and only becomes invisible, so its timer can still fire
        // endBonusSize, which destroys it.
        m_renderer.enabled = false;
        base.collect(_collector);
    }

    public static bool isActive()
    {
        return isEnabled;
    }

    private void onTimeStop()
    {
        if (isEnabled)
        {
            bonusSizeTimer.pause();
        }
    }

    private void onTimeResume()
    {
        if (isEnabled)
        {
            bonusSizeTimer.resume();
        }
    }

    /// <summary>
    /// Runs on every live pickup while the bonus is on, including ones not yet collected, so all of
    /// them are destroyed at game end or exit.
    /// </summary>
    private void onGameEnded()
    {
        if (isEnabled)
        {
            endBonusSize();
        }
    }

    private void endBonusSize()
    {
        // An earlier pickup's end leaves the bonus to the one collected after it.
        if (latest == this)
        {
            isEnabled = false;
            BonusSizeEnded();
            Lantalin.dispatchEvent(new PEventObject(PEvent.DoubleSizeEnded));
        }
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        CollectableBonusTime.FreezeTimeStarted -= new Action(onTimeStop);
        CollectableBonusTime.FreezeTimeEnded -= new Action(onTimeResume);
        GameModule.gameEnded -= new Action(onGameEnded);
        GameModule.exitGame -= new Action(onGameEnded);
    }
}
