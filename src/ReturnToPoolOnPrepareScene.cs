using UnityEngine;

/// <summary>
/// Puts a pooled break fragment back into PropBreakPool when GameModule prepares a new scene.
/// </summary>
public class ReturnToPoolOnPrepareScene : MonoBehaviour
{
	void OnPrepareScene()
	{
		PropBreakPool.returnToPool(gameObject);
	}
}
