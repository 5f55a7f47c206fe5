using UnityEngine;

public class SineFloater : MonoBehaviour
{
	/// <summary>
	/// Added every frame, scaled by sin(time * speed), so the object bobs back and forth along it.
	/// </summary>
	public Vector3 power;
	public float speed;

	void Update()
	{
		transform.localPosition += power * Mathf.Sin(Time.time * speed);
	}
}
