using UnityEngine;

public class RotateThis : MonoBehaviour
{
	/// <summary>
	/// Degrees per second around each local axis.
	/// </summary>
	public Vector3 rotationSpeed;

	void Update()
	{
		transform.Rotate(rotationSpeed * Time.deltaTime);
	}
}
