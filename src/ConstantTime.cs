using UnityEngine;

public class ConstantTime : MonoBehaviour
{
    private static float m_scaleModifier = 1f;
    private static float m_deltaTime;
    private static float m_lastRealtime;

    /// <summary>
    /// Unscaled frame time. Dividing by timeScale undoes slow motion: at scale 0.5 and delta 0.01
    /// it gives 0.02. At scale 0 it is the real time since the last frame.
    /// </summary>
    public static float deltaTime
    {
        get
        {
            return m_deltaTime;
        }
    }

    public static float scaleModifier
    {
        get
        {
            return m_scaleModifier;
        }
    }

    private void Update()
    {
        if (Time.timeScale > 0f)
        {
            m_scaleModifier = 1f / Time.timeScale;
            m_deltaTime = Time.deltaTime * m_scaleModifier;
        }
        else
        {
            // A timeScale of zero leaves no scaled time to undo, so the real time stands in for it.
            m_scaleModifier = 1f;
            m_deltaTime = Time.realtimeSinceStartup - m_lastRealtime;
        }
        m_lastRealtime = Time.realtimeSinceStartup;
    }
}
