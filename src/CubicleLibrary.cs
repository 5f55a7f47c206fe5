using UnityEngine;

/// <summary>
/// Loads every prefab under Resources/Cubicles once, then hands out random instances.
/// </summary>
public class CubicleLibrary : MonoBehaviour
{
	public static Object[] cubicles;

	void Awake()
	{
		cubicles = Resources.LoadAll("Cubicles", typeof(GameObject));
	}

	static public GameObject getObject()
	{
		// Random.Range with ints excludes the upper bound, so every index stays valid.
		return (GameObject)Instantiate(cubicles[Random.Range(0, cubicles.Length)]);
	}
}
