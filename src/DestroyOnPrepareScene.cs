using UnityEngine;

/// <summary>
/// Removes a leftover break fragment when GameModule prepares a new scene.
/// </summary>
public class DestroyOnPrepareScene : MonoBehaviour
{
	void OnPrepareScene()
	{
		Destroy(gameObject);
	}
}
