/*
 * Base effect component whose Activate at a position does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class VisualEffect : MonoBehaviour {
	
	public virtual void Activate (Vector3 _position) {
		
	}
}
