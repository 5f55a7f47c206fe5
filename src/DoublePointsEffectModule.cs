/*
 * Shows a LightningDrip object while double points is active: the start event spawns it at a
 * screen-relative spot and the end event destroys it.
 */
using UnityEngine;

public class DoublePointsEffectModule:AbstractModule {
	private Vector3 relativePos;
	private ParticleSystem particles;	
	private GameObject effectObject;

	private GameObject effectObjectPrefab;


	private Timer timer;
	
	public DoublePointsEffectModule ()
	{
				
	}
	
	void Start () {
		// Half the scaled screen height minus 100 on the vertical axis only. It is computed once
		// in Start, from the screen size at that moment.
		this.relativePos = new Vector3(0, Screen.height*0.5f*Lantalin.screenInverseScaleFactor-100, 0);
	}
	
	override public void handleEvent(PEventObject thisEvent) {
		switch(thisEvent.m_event) {
			case PEvent.DoublePointsStarted:
				ShowEffect();
				break;
			
			case PEvent.DoublePointsEnded:
				DestroyEffect();
				break;
		}
	}
	
	private void ShowEffect() {
		// Removing the old object first keeps at most one effect alive when start events repeat.
		DestroyEffect();
		effectObject = T3D.instantiate("LightningDrip", relativePos, Quaternion.identity);
	}
	
	private void DestroyEffect() {
		// Destroy on a null reference does nothing, so an end event without a matching start is
		// harmless.
		Destroy(effectObject);
	}

	void OnLevelEnd() {
		StopAllCoroutines();
	}
}
