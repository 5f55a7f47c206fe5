using UnityEngine;

/// <summary>
/// Prop health that, on death, tells the parent cubicle and destroys itself, and spawns hit
/// particles for large hits.
/// </summary>
public class PropHealth : AbstractHealth 
{
	private bool m_affectBuildUp = true;

    public bool affectBuildUp
    {
        get
        {
            return m_affectBuildUp;
        }
        set
        {
            m_affectBuildUp = value;
        }
    }

	public override void die()
	{
		base.die();
		
		// Tell parent cubicle that this building is destroyed (if there is a parent)
		SendMessageUpwards("propDestroyed", SendMessageOptions.DontRequireReceiver);
		
		StopAllCoroutines();
		Destroy(gameObject);
	}

	public override void changeHealthBy(int _change)
	{
		if(isInvulnerable)
		{
			return;
		}
		
		base.changeHealthBy(_change);

		// Only damage larger than 3 spawns particles: -4 does, -3 does not. Destroy is deferred,
		// so this still runs after a lethal hit.
		if(_change < -3)
		{
			explodeParticles();
		}
	}

	private void explodeParticles()
	{
		DamageParticles damageParticles = gameObject.GetComponent<DamageParticles>();
		if(damageParticles != null)
		{
			damageParticles.explodeParticles();
		}

	}

}
