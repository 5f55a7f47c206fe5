/*
 * Two-state visual that swaps between an active child object and a deactivated one, and reports
 * the rendered width of either; SceneComboMeter uses these widths to space its pips.
 */
using UnityEngine;

public class DeactivateableObject : MonoBehaviour
{
    [SerializeField]
    private GameObject activeVisual;

    [SerializeField]
    private GameObject deactivatedVisual;

    public void activate()
    {
        activeVisual.SetActiveRecursively(true);
        deactivatedVisual.SetActiveRecursively(false);
    }

    public void deactivate()
    {
        activeVisual.SetActiveRecursively(false);
        deactivatedVisual.SetActiveRecursively(true);
    }

    /// <summary>
    /// Width is the world-space x extent of the renderer bounds, so it changes with scale and
    /// rotation and needs a renderer on that visual.
    /// </summary>
    public float getWidthActive()
    {
        return activeVisual.renderer.bounds.size.x;
    }

    public float getWidthDeactivated()
    {
        return deactivatedVisual.renderer.bounds.size.x;
    }
}
