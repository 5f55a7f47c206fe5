using UnityEngine;

/// <summary>
/// Destroys the whole object destroyTime seconds after it starts.
/// </summary>
public class DestroyThisTimed : MonoBehaviour
{
	public float destroyTime = 5.0f;

	void Start()
	{
		Destroy(gameObject, destroyTime);
	}
}
