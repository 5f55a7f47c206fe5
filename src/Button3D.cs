/*
 * A touch-driven button: handleTouch turns touch data into press, roll, release-outside and click
 * events. Awake subscribes the class's own virtual handlers to those events, so subclasses
 * override the handlers instead of subscribing. A click dispatches an optional stored PEventObject
 * and starts a cooldown coroutine. Static drag notifications from T2DContainer block input while a
 * screen drag is under way and unblock it on screen switch.
 */
using UnityEngine;
using System.Collections;

public class Button3D : MonoBehaviour, TDEntity {
    public bool isCoolingDown { get; protected set; }
    protected bool isExiting;
    protected bool isDisabled;
    protected bool disabledByDrag;
    protected float cooldownTime;
    protected PEventObject m_event;

    public delegate void buttonClickedHandler(Button3D sender);
    public delegate void buttonDownHandler(Button3D sender);
    public delegate void buttonReleasedOutsideHandler(Button3D sender);
    public delegate void buttonRollInHandler(Button3D sender);
    public delegate void buttonRollOutHandler(Button3D sender);
    public delegate void buttonWillDestroyHandler(Button3D sender);
    public event buttonClickedHandler buttonClicked;
    public event buttonWillDestroyHandler buttonIsDestroying;
    public event buttonDownHandler buttonDown;
    public event buttonRollInHandler buttonRollIn;
    public event buttonRollOutHandler buttonRollOut;
    public event buttonReleasedOutsideHandler buttonReleasedOutside;

    /// <summary>
    /// Ensures a BoxCollider, removing any other collider first, and subscribes each touch event so
    /// the unchecked invocations in handleTouch have a handler.
    /// </summary>
    public virtual void Awake() {
        T2DContainer.ScreenDragStarted += onDragStart;
        T2DContainer.ScreenSwitched += onDragEnd;
        isCoolingDown = false;
        if (gameObject.GetComponent<BoxCollider>() == null) {
            var c = gameObject.GetComponent<Collider>();
            if (c != null) Destroy(c);
            gameObject.AddComponent<BoxCollider>();
        }
        buttonClicked += onButtonClicked;
        buttonDown += onButtonPressedDown;
        buttonReleasedOutside += onButtonReleasedOutside;
        buttonRollIn += onButtonRollIn;
        buttonRollOut += onButtonRollOut;
    }

    #region Actionables
    public void Disable() {
        isDisabled = true;
    }
    public void Enable() {
        isDisabled = false;
    }
    #endregion

    public void setpressedEvent(PEventObject _event) {
        m_event = _event;
    }

    #region event Callbacks
    private void onDragStart() {
        disabledByDrag = true;
    }

    private void onDragEnd(int _screen) {
        disabledByDrag = false;
    }
    #endregion
    /// <summary>
    /// Raises buttonIsDestroying and removes the static drag subscriptions made in Awake before the
    /// GameObject is destroyed.
    /// </summary>
    public virtual void destroy() {
        if (buttonIsDestroying != null) buttonIsDestroying(this);
        T2DContainer.ScreenDragStarted -= onDragStart;
        T2DContainer.ScreenSwitched -= onDragEnd;
        Destroy(gameObject);
    }
    /// <summary>
    /// Blocks handleTouch for cooldownTime seconds after each click.
    /// </summary>
    public virtual IEnumerator activateCooldown() {
        isCoolingDown = true;
        yield return new WaitForSeconds(cooldownTime);
        isCoolingDown = false;
    }

    public virtual void handleTouch(TouchDataObject _touchDataObject) {

        // Any of these four flags swallows the touch entirely, including the press.
        if (isExiting || isCoolingDown || isDisabled || disabledByDrag)
            return;

        switch (_touchDataObject.touchEventType) {
            case TouchEventType.press:
                buttonDown(this);
                break;
            case TouchEventType.rollIn:
                // Roll, release-outside and click events fire only for touches that began on this
                // button; a press fires regardless.
                if (_touchDataObject.startedInside)
                    buttonRollIn(this);
                break;
            case TouchEventType.rollOut:
                if (_touchDataObject.startedInside)
                    buttonRollOut(this);
                break;
            case TouchEventType.releaseOutside:
                if (_touchDataObject.startedInside)
                    buttonReleasedOutside(this);
                break;
            case TouchEventType.release:
                if (_touchDataObject.startedInside) {
                    buttonClicked(this);
                    // The cooldown starts after the click handlers have run, so they still see
                    // isCoolingDown as false.
                    StartCoroutine(activateCooldown());
                }
                break;
        }
    }

    /// <summary>
    /// Dispatches the event set by setpressedEvent; with none set, a click raises only the C#
    /// event.
    /// </summary>
    protected virtual void onButtonClicked(Button3D b) {
        
        if (m_event != null) {
            Lantalin.dispatchEvent(m_event);
        }
    }

    protected virtual void onButtonReleasedOutside(Button3D b) {

    }

    protected virtual void onButtonRollOut(Button3D b) {

    }

    protected virtual void onButtonRollIn(Button3D b) {

    }

    protected virtual void onButtonPressedDown(Button3D b) {

    }


    public void containerPositionChanged(Vector3 _change) {
    }
}
