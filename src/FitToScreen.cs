using UnityEngine;

/// <summary>
/// Scales this object to fill the camera view at the distance given below.
/// </summary>
public class FitToScreen : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Camera cam = Camera.mainCamera;

		Vector3 bottomleft;
		Vector3 bottomright;
		Vector3 max;
		
		// Bottom left 
		bottomleft = cam.ViewportToWorldPoint( 
			new Vector3( 0.0f, 0.0f, 0.0f));
		
		// Bottom right
		bottomright = cam.ViewportToWorldPoint(
			new Vector3( 1.0f, 0.0f, 0.0f));

		// Top left
		max = cam.ViewportToWorldPoint(
			new Vector3( 0.0f, 1.0f, 0.0f));
		
		// The view width and height are divided by 1.17 before scaling.
		float newWidth = Vector3.Distance(bottomleft, bottomright)/1.17f;
		float newHeight = Vector3.Distance(bottomleft, max)/1.17f;
		
		// Reset Scale
		transform.localScale = new Vector3(newWidth, newHeight, 1);
		
		// Finaly reset position
		// Set position to center of camera
		transform.position = 
			cam.ViewportToWorldPoint( 
			new Vector3( 0.5f, 0.5f, 450f));
	}
}
