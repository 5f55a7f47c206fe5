/*
 * Breaks a prop into pooled fragments. die rolls a piece count, may spawn a coin, caps the count
 * against a scene-wide fragment budget, throttles the debris sound and throws each borrowed
 * fragment outward. The fragment counter, coin counter and audio timer are static, so all props
 * share one budget and one sound cadence. Each fragment reports back through an EventWhenDestroyed
 * component added at spawn, which lowers the shared count.
 */
using System;
using UnityEngine;

public class PropBreakEffect : MonoBehaviour
{
    private const string coinBreak = "breakCoin";

    /// <summary>
    /// Zero or less means no cap, because the budget check in die only runs when this is positive.
    /// </summary>
    private static int maximumFragments = 0; // use setter to control this !
    private static int fragmentsInScene = 0;

    /// <summary>
    /// Game time before which the debris sound may not play again; all props share it.
    /// </summary>
    private static float nextAllowedAudioTime;
    /// <summary>
    /// Minimum gap in seconds between debris sounds: 0.1 unless setMinimumTimeForDeprisAudio
    /// changes it.
    /// </summary>
    private static float nextAllowedTimeStep = 0.1f;
    /// <summary>
    /// Prefab name prefix; a digit from 0 to 2 is appended to pick one of three fragment variants.
    /// </summary>
    public string pieceObjectBase;
    /// <summary>
    /// Counts coin-eligible breaks across all props; only even counts spawn a coin.
    /// </summary>
    private static int CoinCount;

    [SerializeField]
    private string deprisAudio = "Debris";

    [SerializeField]
    private int m_minPieceAmount = 1;

    [SerializeField]
    private int m_maxPieceAmount = 3;

    public int minPieceAmount
    {
        get{
            return m_minPieceAmount;
        }
        set{
            m_minPieceAmount = value;
        }
    }

    public int maxPieceAmount
    {
        get{
            return m_maxPieceAmount;
        }
        set{
            m_maxPieceAmount = value;
        }
    }

    // Static properties
    public static void setMaximumFragmentsInScene(int _max)
    {
        maximumFragments = _max;
    }

    public static void setMinimumTimeForDeprisAudio(float _minTime)
    {
        nextAllowedTimeStep = _minTime;
    }

    public virtual void die()
    {
        // get setup values
        int fragmentCount = UnityEngine.Random.Range(m_minPieceAmount, m_maxPieceAmount);

        // Spawn coins
        Vector3 upperPos = new Vector3(gameObject.transform.position.x, 6.5f, gameObject.transform.position.z);
        // The integer Random.Range excludes its maximum, so the defaults 1 and 3 give 1 or 2
        // pieces. The coin is handled before the budget check, so it can still appear, at height
        // 6.5 above the prop, when no fragments are allowed.
        SpawnCoin(upperPos);

        // Pre break performance check
        if (maximumFragments > 0)
        {
            // Example: a budget of 20 with 18 in the scene leaves 2, so a roll of 3 is cut to 2;
            // at 20 or more nothing is spawned and the sound is skipped as well.
            int headroom = maximumFragments - fragmentsInScene;

            // abort if all fragments are spawned
            if (headroom < 1)
                return;

            // limit
            if (fragmentCount > headroom)
            {
                fragmentCount = headroom;
            }
        }

        // base sound effect on delay
        if (Time.time > nextAllowedAudioTime)
        {
            Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, deprisAudio));
            // A break that comes sooner than the time step after the last sound stays silent, e.g.
            // with 0.1, two breaks 0.05 s apart play one sound.
            nextAllowedAudioTime = Time.time + nextAllowedTimeStep;
        }

        // break effects
        if (pieceObjectBase == null)
            return;

        for (int i = 0; i < fragmentCount; i++)
        {
            // pos
            Vector3 startPos = upperPos + Quaternion.Euler(0f, UnityEngine.Random.Range(1f, 90f) * 10f, 0f) * Vector3.forward * UnityEngine.Random.Range(0.1f, 1f);
            // Each piece starts 0.1 to 1 unit from the raised centre in a random heading (the
            // angle is 10 to 900 degrees about the vertical).
            GameObject go = PropBreakPool.borrow(pieceObjectBase + UnityEngine.Random.Range(0, 3), startPos, Quaternion.identity);

            // Only pieces the pool actually returned count against the budget, and each is taken
            // off again through fragmentDestroyed.
            if (go != null)
            {
                // count
                fragmentsInScene++;

                // request signal
                go.AddComponent<EventWhenDestroyed>().isBeingDestroyed += fragmentDestroyed;

                // explosive force effect
                go.rigidbody.AddExplosionForce(160f, upperPos, 30f, 2f, ForceMode.Acceleration);
            }
        }
    }

    // Spawn coin for 1/2 props
    private void SpawnCoin(Vector3 defaultPosition)
    {
        // allowed on current level ?
        if (CoinSpawner.areCoinsAllowed == false)
            // abort
            return;

        // show coin ?
        CoinCount++;
        // Odd counts return, so coins appear on the 2nd, 4th and 6th eligible break; the counter
        // only moves while coins are allowed.
        if (CoinCount % 2 != 0)
            // abort
            return;

        // spawn a coin - [ true coins ] 
        {
            Vector3 startPos = defaultPosition + Quaternion.Euler(0f, UnityEngine.Random.Range(1f, 90f) * 10f, 0f) * Vector3.forward * UnityEngine.Random.Range(0.1f, 1f);
            // Coins bypass the fragment budget and get a much weaker push than fragments (10
            // against 160).
            GameObject go = PropBreakPool.borrow(coinBreak, startPos, Quaternion.identity);
            // explosive force effect
            go.rigidbody.AddExplosionForce(10f, defaultPosition, 30f, 2f, ForceMode.Acceleration);
        }
    }

    // for global setup values
    public void setPieceLimits(int min, int max)
    {
        // min is inclusive and max exclusive in die's roll, e.g. 2 and 5 give 2 to 4 pieces.
        m_minPieceAmount = min;
        m_maxPieceAmount = max;

        // if low performance
        if (TheDevice.performanceTier == DevicePerformanceTier.Low)
        {
            // Low-tier devices ignore the passed values; with the exclusive maximum this means
            // exactly one piece.
            m_minPieceAmount = 1;
            m_maxPieceAmount = 2;
        }
    }

    /// <summary>
    /// Static, so one handler serves every prop; only the shared count changes, so the signalling
    /// component is not used.
    /// </summary>
    private static void fragmentDestroyed(EventWhenDestroyed _signalingComponent)
    {
        fragmentsInScene--;
    }
}
