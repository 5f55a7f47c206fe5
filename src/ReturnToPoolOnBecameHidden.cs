using UnityEngine;

/// <summary>
/// Puts a pooled break fragment back into PropBreakPool once none of its renderers is seen any
/// more.
/// </summary>
public class ReturnToPoolOnBecameHidden : MonoBehaviour
{
	void OnBecameInvisible()
	{
		// An object that is already back in the pool is inactive.
		if (!gameObject.active)
			return;

		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			if (r.isVisible)
				return;
		}
		PropBreakPool.returnToPool(gameObject);
	}
}
