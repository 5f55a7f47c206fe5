/*
 * Tags a child object as top or bottom marker, chosen in the inspector.
 */
using UnityEngine;

public class MarkerObject : MonoBehaviour {
	

	public enum MarkerPosition {
		top,
		bottom
	}
	
	[SerializeField]
	private MarkerPosition myPosition;
	
	public MarkerPosition getPosition () {
		return myPosition;
	}
	
	
}
