/*
 * Runs a build-up meter that props fill as they are destroyed, and starts a timed frenzy when the
 * meter is full. A single component is reachable through the static m_instance. A destroyed prop
 * whose PropHealth has affectBuildUp set adds its max health to the meter. The meter is clamped
 * and broadcast as a fraction, and reaching the maximum starts a frenzy that increments
 * frenzyNumber and arms a timer. EndFrenzy runs on timer expiry, game end or exit, or a forced
 * restart. It empties the meter and raises the threshold to 1800 × frenzyNumber. Freeze-time
 * events pause and resume the timer during a frenzy.
 */
using UnityEngine;
using System;

public class Frenzy : MonoBehaviour
{
    private const float FRENZY_LENGTH = 8.0f;

    public static event Action<float> FrenzyBuildupChanged = delegate { };
    public static event Action FrenzyStarted = delegate { };
    public static event Action FrenzyEnded = delegate { };

    private static Frenzy m_instance;

    private int frenzyMaxValue;
    private int frenzyCurrentValue;
    /// <summary>
    /// Static, so the count outlives a replaced instance; it is one more than the number of
    /// frenzies started since OnPrepareScene, and it scales the threshold.
    /// </summary>
    private static int frenzyNumber = 1;
    /// <summary>
    /// OnPrepareScene sets frenzyNumber to 1, which gives a threshold of 1800; after the first
    /// frenzy ends, the threshold is 3600, and after the second, 5400.
    /// </summary>
    private int frenzyMaxAdditionPerFrenzyNumber = 1800;

    private bool inFrenzy;

    private Timer frenzyTimer;

    void Awake()
    {
        CollectableBonusTime.FreezeTimeStarted += pauseTimer;
        CollectableBonusTime.FreezeTimeEnded += resumeTimer;
        GameModule.gameEnded += onGameEnd;
        GameModule.exitGame += onGameEnd;

        // The component subscribes to its own static events, so the EnterFrenzy and ExitFrenzy
        // dispatches happen whenever those events are raised.
        FrenzyStarted += this.OnFrenzyStarted;
        FrenzyEnded += this.OnFrenzyEnded;
        BaseProp.PropDestroyed += this.OnPropDestroyed;

        m_instance = this;
        frenzyTimer = gameObject.AddComponent<Timer>();
    }

    void OnDestroy()
    {
        m_instance = null;

        CollectableBonusTime.FreezeTimeStarted -= pauseTimer;
        CollectableBonusTime.FreezeTimeEnded -= resumeTimer;
        GameModule.gameEnded -= onGameEnd;
        GameModule.exitGame -= onGameEnd;

        FrenzyStarted -= this.OnFrenzyStarted;
        FrenzyEnded -= this.OnFrenzyEnded;
        BaseProp.PropDestroyed -= this.OnPropDestroyed;
    }

    /// <summary>
    /// A prop without PropHealth, or with affectBuildUp off, adds nothing; otherwise it adds its
    /// maximum health, not the damage dealt.
    /// </summary>
    void OnPropDestroyed(BaseProp _prop)
    {
        PropHealth health = _prop.GetComponent<PropHealth>();
        if (health != null && health.affectBuildUp)
        {
            AddFrenzyBuildUp(health.getMaxHealth());
        }
    }

    void OnFrenzyStarted()
    {
        Lantalin.dispatchEvent(new PEventObject(PEvent.EnterFrenzy));
    }

    void OnFrenzyEnded()
    {
        Lantalin.dispatchEvent(new PEventObject(PEvent.ExitFrenzy));
    }

    private void pauseTimer()
    {
        if (inFrenzy)
        {
            frenzyTimer.pause();
        }
    }

    private void resumeTimer()
    {
        if (inFrenzy)
        {
            frenzyTimer.resume();
        }
    }

    private void OnPrepareScene()
    {
        frenzyNumber = 1;
        frenzyMaxValue = frenzyNumber * frenzyMaxAdditionPerFrenzyNumber;
        ResetBuildUp();
    }

    private void onGameEnd()
    {
        EndFrenzy();
    }

    public static bool isInFrenzy()
    {
        return m_instance.inFrenzy;
    }

    /// <summary>
    /// Ending a running frenzy first zeroes the meter and raises the threshold, and then adding
    /// that full threshold starts a new frenzy at once. For example, with frenzyNumber 2, EndFrenzy
    /// sets the max to 3600, adding 3600 starts a frenzy, and the count becomes 3.
    /// </summary>
    public static void ForceFrenzyEnter()
    {
        if (m_instance == null)
        {
            Debug.LogError("FRENZY COMPONENT NOT ADDED");
            return;
        }

        if (m_instance.inFrenzy)
        {
            m_instance.EndFrenzy();
        }

        m_instance.AddFrenzyBuildUp(m_instance.frenzyMaxValue);
    }

    public static int getCurrentFrenzyCount()
    {
        return frenzyNumber;
    }

    /// <summary>
    /// With max 1800 and current 1500, adding 500 gives 2000, which is clamped to 1800 before the
    /// frenzy starts. During a frenzy, additions are only clamped and cannot start a second frenzy.
    /// </summary>
    private void AddFrenzyBuildUp(int _addition)
    {
        frenzyCurrentValue += _addition;

        if (!inFrenzy)
        {
            if (frenzyMaxValue <= frenzyCurrentValue)
            {
                frenzyCurrentValue = frenzyMaxValue;
                StartFrenzy();
            }
        }

        if (frenzyCurrentValue > frenzyMaxValue)
        {
            frenzyCurrentValue = frenzyMaxValue;
        }

        notifyBuildUp();
    }

    private void ResetBuildUp()
    {
        frenzyCurrentValue = 0;
        notifyBuildUp();
    }

    private void notifyBuildUp()
    {
        // Because of the clamps, the fraction stays between 0 and 1 once the maximum is positive.
        float percents = (float)frenzyCurrentValue / (float)frenzyMaxValue;
        FrenzyBuildupChanged(percents);
        Lantalin.dispatchEvent(new FloatPEventObject(PEvent.SetFrenzyBuildup, percents));
    }

    private void StartFrenzy()
    {
        // The count is incremented before FrenzyStarted, and inFrenzy is set only after it.
        // Handlers therefore see the new count, but isInFrenzy() still returns false inside them.
        frenzyNumber++;
        FrenzyStarted();

        inFrenzy = true;

        frenzyTimer.resetClear();
        // The duration is FRENZY_LENGTH plus the saved "UiDisco" value, for example 8 + 2 = 10,
        // and EndFrenzy is the callback.
        frenzyTimer.setTimer(FRENZY_LENGTH + SaveManager.loadValueInt("UiDisco"), EndFrenzy, false);
    }

    /// <summary>
    /// This also runs at game end when no frenzy is active, so FrenzyEnded and ExitFrenzy are
    /// raised and the meter is emptied either way.
    /// </summary>
    private void EndFrenzy()
    {
        inFrenzy = false;
        frenzyCurrentValue = 0;
        FrenzyEnded();

        frenzyTimer.resetClear();
        // frenzyNumber was already incremented in StartFrenzy, so this threshold is the one for
        // the next frenzy.
        frenzyMaxValue = frenzyMaxAdditionPerFrenzyNumber * frenzyNumber;
        notifyBuildUp();
    }
}
