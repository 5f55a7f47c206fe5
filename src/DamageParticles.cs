using UnityEngine;

/// <summary>
/// Spawns hit particles from EffectLibrary. A static counter shared by all instances caps how many
/// emitters can be active at once, and ParticleSystemAutoDestruct releases a slot through
/// removeActiveEmitter.
/// </summary>
public class DamageParticles : MonoBehaviour 
{
	static private int currentActiveEmitters;
	static private int maxActiveEmitters = 5; 

	[SerializeField]
	private ParticleType myType;
	
	public enum ParticleType{ Wall,White,Grey,LightGrey,Wood, Red};
	private bool fromCenter = false;
	
	
	public void setParticles(ParticleType _t, bool _fromCenter = false)
	{
		fromCenter = _fromCenter;
		myType = _t;
	}

	static public void setMaxEmitterCount (int _max)
	{
		maxActiveEmitters = _max;
	}

	public void explodeParticles()
	{
		Vector3 spawnPosition = transform.position;
		if(fromCenter)
		{
			// Raises the spawn point by half the collider height here, or by the full height (two
			// half-extents) otherwise.
			spawnPosition.y += gameObject.collider.bounds.extents.y;
		}			
		else
		{
			spawnPosition.y += gameObject.collider.bounds.extents.y*2;
		}

		if(currentActiveEmitters < maxActiveEmitters)
		{
			// The count only grows when the library actually returned an effect, so a failed spawn
			// uses no slot.
			if(EffectLibrary.getObject(getEffectName(myType),spawnPosition,false)!= null)
			currentActiveEmitters ++;
		}
	}

	static public void removeActiveEmitter()
	{
		currentActiveEmitters --;
		if(currentActiveEmitters < 0)
		{
			// Clamped so extra releases cannot push the count negative.
			currentActiveEmitters = 0;
		}
	}

	static string getEffectName(ParticleType _t)
	{
		switch(_t)
		{
		case ParticleType.Grey: return "ParticleHit_DarkGrey";
		case ParticleType.White: return "ParticleHit_White";
		case ParticleType.Wall: return "ParticleHit_Turquoise";
		case ParticleType.Wood: return "ParticleHit_Wood";
		case ParticleType.LightGrey: return "ParticleHit_Grey";
		case ParticleType.Red: return "ParticleHit_Red";

		// Reached only by values outside the named enum members.
		default: return "ParticleHit_Turquoise";
		}
	}
}
