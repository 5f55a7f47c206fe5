/*
 * Base class for event-handling modules: subclasses override handleEvent, and can schedule an
 * event to be sent through Lantalin after a delay by a coroutine that runs on this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for modules. Destroying one stops its coroutines and unregisters it from Lantalin.
/// </summary>
public class AbstractModule : MonoBehaviour
{
    public virtual void Awake()
    {
    }

    /// <summary>
    /// Pending delayed dispatches are stopped before the module removes itself from
    /// Lantalin.instance, and that instance must still exist when this runs.
    /// </summary>
    public virtual void OnDestroy()
    {
        StopAllCoroutines();
        Lantalin.instance.removeModule(this);
    }

    protected virtual void dispatchDelayedEvent(float _delay, PEventObject _eventObject)
    {
        StartCoroutine(dispatchDelayedEventCoroutine(_delay, _eventObject));
    }

    /// <summary>
    /// Waits in scaled game time (WaitForSeconds), so a timeScale of zero holds the event back.
    /// </summary>
    protected virtual IEnumerator dispatchDelayedEventCoroutine(float _delay, PEventObject _eventObject)
    {
        yield return new WaitForSeconds(_delay);
        Lantalin.dispatchEvent(_eventObject);
    }

    public virtual void handleEvent(PEventObject thisEvent)
    {
    }
}
