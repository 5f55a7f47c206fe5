/*
 * A 3D button that flips between two states on each release and starts with its toggle set to
 * true. When the toggle is false, its child particles play and the renderer's texture is offset by
 * 0.5 along U; when it is true, the particles stop and clear and the offset is 0. A release
 * dispatches ButtonToggle, then the on event if the button turned false or the off event if it
 * turned true, skipping any event whose type is PEvent.None.
 */
using UnityEngine;

public class T3DToggleButton : T3DButton, TDEntity
{
	//==========================================================================================
	// LISTENER
    //==========================================================================================
    public delegate void buttonPressedHandler(T3DToggleButton sender);
    public delegate void buttonToggledHandler(bool toggled);

	public event buttonToggledHandler buttonToggled;
    public event buttonPressedHandler buttonPressed;

    //==========================================================================================
    // MEMBERS
    //==========================================================================================
    private bool toggle = true;
    private PEventObject pEventWhenOn;
    private PEventObject pEventWhenOff;
    private ParticleSystem[] particleSystemRefs;
    private ParticleEmitter[] particleEmitterRefs;

    //==========================================================================================
    // CLASS METHODS
    //==========================================================================================
    public override void Awake() 
    {
        base.Awake();
        findParticleRefs();
    }

    /// <summary>
    /// Both events must be set before the first release, since onButtonRelease reads their m_event.
    /// </summary>
    public void setEvents(PEventObject _pEventWhenOn, PEventObject _pEventWhenOff)
    {
        pEventWhenOn = _pEventWhenOn;
        pEventWhenOff = _pEventWhenOff;
    }

    private void findParticleRefs() {
		// Collected once in Awake, so only children present then are controlled;
		// toggleParticles(true) then starts them stopped.
		particleSystemRefs = gameObject.GetComponentsInChildren<ParticleSystem>();
		particleEmitterRefs = gameObject.GetComponentsInChildren<ParticleEmitter>();
		toggleParticles(toggle);
    }

    protected override void onButtonRelease() {
        if (buttonPressed != null) buttonPressed(this);

        setToggle(!toggle);
        
        Lantalin.dispatchEvent(new PEventObject(PEvent.ButtonToggle));

        if((!toggle) && (pEventWhenOn.m_event != PEvent.None))
        {
            Lantalin.dispatchEvent(pEventWhenOn);
        } else 
        if(toggle && (pEventWhenOff.m_event != PEvent.None))
        {
            Lantalin.dispatchEvent(pEventWhenOff);
        }
    }

    public bool isToggled()
    {
        return toggle;
    }

    /// <summary>
    /// True is the resting state. Calling this from outside, as ShopModule does, changes the look
    /// without dispatching the on or off event.
    /// </summary>
    public void setToggle(bool _isToggled) {
        if (buttonToggled != null) buttonToggled(toggle);
        toggle = _isToggled;

        toggleParticles(toggle);

        // Particles have already been updated, so a button without a renderer or texture still
        // switches them.
        if(originalRenderer == null || originalTexture == null)
        {
            return;
        }
        if(!toggle)
        {
            originalRenderer.material.SetTextureOffset("_MainTex", new Vector2(0.5f, 0));
        } else
        {
            originalRenderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0));
        }
    }

	private void toggleParticles(bool _toggle)
	{
		foreach(ParticleSystem ps in particleSystemRefs)
		{
			if(!_toggle){
				ps.Play();
			} else {
				ps.Stop();
				ps.Clear();
			}
		}
		foreach(ParticleEmitter pe in particleEmitterRefs)
		{
			if(!_toggle){
				pe.emit = true;
			} else {
				pe.emit = false;
                pe.ClearParticles();
			}
		}
	}
}
