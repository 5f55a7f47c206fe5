/*
 * Fires every legacy particle emitter and particle system under its object at a given position,
 * either at once or after a delay that does not count down while the game is paused. Awake caches
 * the count of each. Game-end and exit events stop all coroutines, which cancels any delayed
 * activation still waiting.
 */
using UnityEngine;
using System.Collections;

public class OneShotExplosion : VisualEffect {
	
	private int emitterCount;
	private int systemCount;
	
	protected ParticleEmitter[] m_emitters;
	protected ParticleSystem[] m_particleSystems;
	
	protected Transform m_emissionHelper;
	
	protected virtual void Awake()
	{
		m_emissionHelper = transform;
		m_emitters = GetComponentsInChildren<ParticleEmitter>();
		m_particleSystems = GetComponentsInChildren<ParticleSystem>();
		emitterCount = m_emitters.Length;
		systemCount = m_particleSystems.Length;
		
		// Removing before adding keeps a single subscription, even if Awake is entered more than
		// once.
		GameModule.gameEnded -= OnLevelEnd;
		GameModule.gameEnded += OnLevelEnd;
		
		GameModule.exitGame -= OnLevelEnd;
		GameModule.exitGame += OnLevelEnd;
	}
	
	private void OnLevelEnd()
	{
		StopAllCoroutines();
	}
	
	private void OnDestroy()
	{
		GameModule.gameEnded -= OnLevelEnd;
		GameModule.exitGame -= OnLevelEnd;
	}
	
	public override void Activate(Vector3 _position)
	{
		m_emissionHelper.transform.position = _position;
		
		for (int i = 0; i < emitterCount; i++) {
			m_emitters [i].Emit ();
		}
		
		for (int i = 0; i < systemCount; i++) {
			m_particleSystems [i].Play ();
		}
	}
	
	public void Activate(Vector3 _position, float _delay)
	{
		StartCoroutine(ActivateDelayed(_position, _delay));
	}
	
	private IEnumerator ActivateDelayed(Vector3 _position, float _delay)
	{
		// A 1-second delay with a 0.5-second pause in the middle fires after about 1.5 seconds.
		// The loop also holds while paused, even after the delay has run out.
		while (_delay > 0 || GameModule.isGamePaused()) {
			if (!GameModule.isGamePaused()) _delay -= Time.deltaTime;
			yield return null;
		}
		
		Activate(_position);
	}
	
	protected int GetEmitterCount()
	{
		return emitterCount;
	}
	
	protected int GetSystemCount()
	{
		return systemCount;
	}
}
