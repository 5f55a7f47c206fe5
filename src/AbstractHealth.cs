/*
 * Tracks hit points for a game object. changeHealthBy clamps each change into 0..maxHealth. On
 * reaching zero it broadcasts "die" to this object and its children, which reaches die (or an
 * override) and clears isAlive. The setters rewrite both maximum and current health together.
 */
using UnityEngine;

public abstract class AbstractHealth : MonoBehaviour
{
	public bool isInvulnerable = false;
	public int currentHealth	= 0;
	public int maxHealth 		= 100;
	public bool isAlive = true;	

	public virtual void Awake()
	{
		isAlive = true;
		currentHealth = maxHealth;
	}

	public virtual void changeHealthBy(int _change)
	{
		if(!isAlive)
		{
			return;
		}
		if(isInvulnerable)
		{
			return;
		}
					
		// Health at zero ignores every change, so healing cannot bring a dead object back.
		if(currentHealth <= 0)
		{
			return;
		}
		
		currentHealth += _change;
		// Example: 30 health with a change of -50 gives -20, which clamps to 0 and triggers the
		// die broadcast.
		currentHealth = Mathf.Clamp(currentHealth, 0, maxHealth);
		
		if(currentHealth <= 0)
		{
			gameObject.BroadcastMessage("die", SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void healToFull()
	{
		changeHealthBy(maxHealth - currentHealth);
	}

	public virtual int getMaxHealth()
	{
		return maxHealth;
	}

	public virtual void die()
	{
		if(!isAlive || isInvulnerable)
		{
			return;
		}
		isAlive = false;
	}

	public virtual void setHealthMultiplier(float _newHealthMultiplier)
	{
		// Truncates toward zero: 100 times 1.25 gives 125, and 100 times 0.333 gives 33.
		currentHealth = maxHealth = (int)(maxHealth * _newHealthMultiplier);
	}
	public virtual void setHealthAddition(int _newAddition)
	{
		currentHealth = maxHealth = maxHealth+_newAddition;
	}
	public virtual void setHealth(int _health)
	{
		currentHealth = maxHealth = _health;
	}
	public virtual void setInvulrable( bool _isInvulrable )
	{
		isInvulnerable = _isInvulrable;
	}
}
