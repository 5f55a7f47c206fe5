using UnityEngine;

/// <summary>
/// Like CoinEffects, but with configurable height and particle size. It is skipped entirely on
/// low-tier devices.
/// </summary>
public class SparkleEffect : MonoBehaviour
{
	[SerializeField]
	private float upwardsModifier;

	[SerializeField]
	private float startSize = 1.5f;


	public void Awake()

	{
		if(TheDevice.performanceTier == DevicePerformanceTier.Low)
		{
			return;
		}
		// Shares CoinEffects' static prefab, so whichever script runs first loads it and the other
		// reuses it.
		if(CoinEffects.sparkleEffectPrefab == null)
		{
			CoinEffects.sparkleEffectPrefab = Resources.Load("SparkleStars/SparkleStars", typeof(GameObject)) as GameObject;
		}

		GameObject effect = (GameObject)Instantiate(CoinEffects.sparkleEffectPrefab, transform.position + Vector3.up * upwardsModifier, CoinEffects.sparkleEffectPrefab.transform.rotation);
		effect.transform.parent = transform;
		ParticleSystem sparkleParticles = effect.GetComponent<ParticleSystem>().particleSystem;
		sparkleParticles.startSize = startSize;
	}
}
