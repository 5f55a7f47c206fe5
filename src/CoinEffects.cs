using UnityEngine;

/// <summary>
/// On creation, spawns a sparkle particle effect 1.7 units above the object and attaches it as a
/// child. The loaded prefab is cached in a static field that SparkleEffect also shares.
/// </summary>
public class CoinEffects : MonoBehaviour
{
	public static GameObject sparkleEffectPrefab;

	public void Awake()
	{
		// Loads the prefab only once per run, because the static field persists across instances.
		if(sparkleEffectPrefab == null)
		{
			sparkleEffectPrefab = Resources.Load("SparkleStars/SparkleStars", typeof(GameObject)) as GameObject;
		}

		GameObject effect = (GameObject)Instantiate(sparkleEffectPrefab, transform.position + Vector3.up * 1.7f, sparkleEffectPrefab.transform.rotation);
		effect.transform.parent = transform;
		ParticleSystem sparkleParticles = effect.GetComponent<ParticleSystem>().particleSystem;
		sparkleParticles.startSize = 1.5f;
	}
}
