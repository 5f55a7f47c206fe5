/*
 * Finds the top and bottom marker children and the parent's material in Awake. ExecuteUnlockEffect
 * then runs a coroutine that spawns star effects along the line from the top marker to the bottom
 * marker while fading the material from black to white. Separately, startSelected and endSelected
 * toggle an optional particle object.
 */
using UnityEngine;
using System.Collections;

public class SelectionEffect : MonoBehaviour {
	
	Transform topMarker = null;
	Transform bottomMarker = null;
	
	Material materialToLerp;
	
	Color unlockColor		= Color.white;
	Color _fromColor		= Color.black;
	
	[SerializeField]
	GameObject selectedParticles;
	
	// Use this for initialization
	private void Awake () {
		MarkerObject[] markers = GetComponentsInChildren<MarkerObject>();
		
		// Requires a parent with a Renderer. Reading material gives that renderer its own material
		// instance, so the fade leaves the shared material untouched.
		materialToLerp = transform.parent.GetComponent<Renderer>().material;
		
		// Any marker not set to top counts as bottom, and with several of one kind the last wins.
		for(int i = 0; i < markers.Length; i++) {
			if(markers[i].getPosition () == MarkerObject.MarkerPosition.top) {
				topMarker = markers[i].transform;
			}
			else {
				bottomMarker = markers[i].transform;
			}
		}

	}
	
	public void ExecuteUnlockEffect () {
		StartCoroutine((Fire(topMarker.position,bottomMarker.position,1.5f)));
	}
	
	public void startSelected(){
		
		if(selectedParticles != null)
			selectedParticles.active = true;
	}
	public void endSelected(){
		if(selectedParticles != null)
			selectedParticles.active = false;
	}
	
	/// <summary>
	/// timeValue rises by Time.deltaTime divided by _time each frame, up to 1.2. With _time 1.5,
	/// the stars stop after about 1.5 seconds and the color keeps fading until about 1.8 seconds.
	/// </summary>
	IEnumerator Fire (Vector3 _from, Vector3 _to, float _time) {
		float timeValue = 0f;
		float step = 1f / _time;

		while (timeValue <= 1.2f) {
			Vector2 point = getPoint2D(Vector3.Lerp(_from,_to,timeValue));
			
			// Color.Lerp clamps its t, so the color stays black until timeValue reaches 0.2 and is
			// fully white at 1.2.
			materialToLerp.color = Color.Lerp(_fromColor,unlockColor,timeValue-0.2f);
			
			if(timeValue <= 1f){
				VisualEffects.CreateT2DEffect(VisualEffects.OneShotEffectType.weaponStars,
				                              point                                    );
			}
			
			timeValue += Time.deltaTime * step;
			yield return null;
		}
	}
	
	void OnDestroy () {
		StopAllCoroutines();
	}
	
	/// <summary>
	/// Viewport coordinates run from 0 to 1 across the camera returned by T3D.getCamera.
	/// </summary>
	Vector2 getPoint2D(Vector3 position){
		Vector3 result = T3D.getCamera().WorldToViewportPoint(position);
		return new Vector2(result.x,result.y);
	}
}
