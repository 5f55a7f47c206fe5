/*
 * Switches a linked trail renderer's emission on and off, starting with it off.
 */
using UnityEngine;

public class ToggleTrailRenderer : MonoBehaviour
{
    public TimedTrailRenderer trailRenderer;

    private void Start()
    {
        trailRenderer.emit = false;
    }

    public void toggleTrailRenderer(bool _enable)
    {
        trailRenderer.emit = _enable;
    }
}
