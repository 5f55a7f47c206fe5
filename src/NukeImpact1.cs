using UnityEngine;
using System.Collections;

/// <summary>
/// Applies an area blast as soon as it spawns. Each collider on the chosen layers within radius
/// gets its own delayed coroutine. Delay grows and damage falls with distance. The object destroys
/// itself once every delayed hit has had time to land, or at once when the game ends.
/// </summary>
public class NukeImpact1 : MonoBehaviour
{
	[SerializeField]
	private float minAreaDamage;
	
	[SerializeField]
	private float maxAreaDamage = 300.0f;
	
	[SerializeField]
	private float areaImpactForce = 36.0f;
	
	[SerializeField]
	private float areaUpwardsModifier = 1.0f; 
	
	[SerializeField]
	private float minTime = 0.3f;
	
	[SerializeField]
	private float maxTime = 0.6f;
	
	[SerializeField]
	private float radius = 15.0f;
    [SerializeField]
    private bool affectFrenzyBuildUp;
	
	private float maxDistance;

    /// <summary>
    /// Layers 13 and 14; low-tier devices keep only layer 13.
    /// </summary>
    private int impactCollisionMask = (1 << 13) | (1 << 14);
	
	void Awake()
	{
        if (TheDevice.performanceTier == DevicePerformanceTier.Low)
        {
            impactCollisionMask = 1 << 13;
        }
        
            // Squared, so it matches the squared distances used in impact without taking a square
            // root.
            maxDistance = radius * radius;
		GameModule.gameEnded += onGameEnded;
        impact();
    }

    void Start()
    {
        Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, "Explosion"));
    }

	void impact()
	{
		Collider[] _collidersInside = Physics.OverlapSphere (transform.position, radius,impactCollisionMask);
        foreach (Collider _collider in _collidersInside)
		{
            if (_collider != collider)//don't affect this
            {                
                float _distance = Vector3.SqrMagnitude(transform.position - _collider.transform.position);
                
                if (_collider.gameObject.name == "--Door")
                {
                    // Doors get a fixed delay just past the longest normal one (0.7 s with the
                    // defaults), so they are hit after every other target.
                    StartCoroutine(AffectDamageAndForce(maxTime + 0.1f, _collider, getDamage(_distance)));
                    StartCoroutine(DestroyThis());
                }
                else
                {
                    StartCoroutine(AffectDamageAndForce(getTime(_distance), _collider, getDamage(_distance)));
                    StartCoroutine(DestroyThis());
                }
            } 
		}
        // A blast with nothing in reach removes itself as well.
        StartCoroutine(DestroyThis());
	}
    void removeBuildup(GameObject _gameObject)
    {
        PropHealth _health = _gameObject.GetComponentInChildren<PropHealth>();
        if (_health != null)
        {
            // Only reached when affectFrenzyBuildUp is off, so this blast's damage does not feed
            // frenzy build-up.
            _health.affectBuildUp = false;
        }
          
    }
    
    float getTime(float _distance)
    {
        // The ratio is squared distance over squared radius, clamped to 0..1 by Lerp. With radius
        // 15, a target 7.5 away gives 56.25/225 = 0.25, a delay of 0.375 s with the defaults.
        return Mathf.Lerp (minTime, maxTime, _distance / maxDistance);
	}

	float getDamage(float _distance)
	{
		// Same ratio, reversed: at 0.25, with maxAreaDamage 300 and minAreaDamage 0, the damage is
		// 225.
		return Mathf.Lerp(maxAreaDamage, minAreaDamage, _distance / maxDistance);
	}
	
	IEnumerator AffectDamageAndForce(float _delay, Collider _target, float damage)
	{
		yield return new WaitForSeconds(_delay);
        
        
		// The target may have been destroyed or disabled during the delay.
		if(_target != null && _target.enabled && _target.attachedRigidbody != null)
        {
			GameObject targetObject = _target.attachedRigidbody.gameObject;
			if(targetObject.active)
			{
                if (!affectFrenzyBuildUp)
                {
                    removeBuildup(targetObject);
                }
                AbstractHealth healthComponent = targetObject.GetComponent<AbstractHealth>();
				if(healthComponent != null)
				{					
					healthComponent.changeHealthBy(Mathf.RoundToInt(-damage));

					// The push goes only to targets that survived the damage, and never on
					// low-tier devices.
					if(TheDevice.performanceTier != DevicePerformanceTier.Low && healthComponent.isAlive) 
					{
						targetObject.rigidbody.AddExplosionForce(areaImpactForce, transform.position, radius, areaUpwardsModifier, ForceMode.Impulse);
					}

				}
			}
		}
	}

	void onGameEnded()
	{
		StopAllCoroutines();
		Destroy(gameObject);
	}
	
	void OnDestroy()
	{
		GameModule.gameEnded -= onGameEnded;
	}
	
	IEnumerator DestroyThis()
	{
		// Waits 2 s beyond maxTime, longer than any hit delay, because destroying the object stops
		// its pending damage coroutines.
		yield return new WaitForSeconds(maxTime+2f);
		Destroy(gameObject);
	}

}
