using UnityEngine;

/// <summary>
/// Destroys its object once its particle system has finished, and frees one slot in the count that
/// DamageParticles keeps.
/// </summary>
public class ParticleSystemAutoDestruct : MonoBehaviour
{
	private ParticleSystem particles;
	
	void Awake()
	{
		particles = transform.particleSystem;
	}
	
	void Update()
	{
		if(!particles.IsAlive())
		{
			Destroy(gameObject);
			DamageParticles.removeActiveEmitter();
		}
	}
}
