using UnityEngine;

/// <summary>
/// Removes a break fragment once none of its renderers is seen any more.
/// </summary>
public class DestroyOnBecameHidden : MonoBehaviour
{
	void OnBecameInvisible()
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			if (r.isVisible)
				return;
		}
		Destroy(gameObject);
	}
}
