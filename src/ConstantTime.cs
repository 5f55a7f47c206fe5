using UnityEngine;

public class ConstantTime : MonoBehaviour
{
    private static float m_scaleModifier = 1f;
    private static float m_deltaTime;

    /// <summary>
    /// Unscaled frame time. Dividing by timeScale undoes slow motion: at scale 0.5 and delta 0.01
    /// it gives 0.02.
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
        // A timeScale of zero gives an infinite modifier.
        m_scaleModifier = 1f / Time.timeScale;
        m_deltaTime = Time.deltaTime * m_scaleModifier;
    }
}
