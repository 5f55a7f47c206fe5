/*
 * Base component for damage sources: it keeps a damage radius, applies damage to every
 * AbstractHealth under a hit Rigidbody, and raises audio and damage events. The radius is half the
 * object's x scale, doubled while the double-size bonus runs; the bonus arrives through static
 * events that OnDestroy unsubscribes. ApplyForces is an empty virtual here.
 */
using System;
using UnityEngine;

public class DamagePoint : MonoBehaviour
{
	public static float minForceValue = 1;
	
	[SerializeField]
	protected float radius;
	[SerializeField]
	protected float force = 10;
	
	protected float maxSqr;
	protected int damageCollisionMask = 8192;
	protected int impactCollisionMask = 24576;
	protected int sizeMultiplier = 1;
	
	protected Vector3 transformFixedPosition;
	protected Transform ForcePoint;

    private string attackhitAudioName;
	
	public event Action ApplyingDamage; 

	public DamagePoint(){}
	
	public virtual void Awake()
	{
		ForcePoint = transform;
		transformFixedPosition = Vector3.zero;
		
		RecalculateSectors();
		
		CollectableDoubleSize.BonusSizeStarted += onDoubleSizeStart;
		CollectableDoubleSize.BonusSizeEnded += onDoubleSizeEnd;
	}
	
	private void onDoubleSizeStart()
	{
		sizeMultiplier = 2;
		RecalculateSectors();
	}
	
	private void onDoubleSizeEnd()
	{
		sizeMultiplier = 1;
		RecalculateSectors();
	}
	
	public virtual void RecalculateSectors()
	{
		// With an x scale of 4 the radius is 2 and maxSqr is 4; during the bonus they are 4 and
		// 16.
		radius = transform.localScale.x / 2 * sizeMultiplier;
		maxSqr = radius * radius;
	}
	
	protected float getForce(Rigidbody c)
	{
		if(c.gameObject.layer == 14)
			return(force/5);
		return(force);
	}
	
	
	
	public void setAttackAudioWeaponName(string _name){
        attackhitAudioName = "AttackHit_" + _name;
	}

    public virtual void ApplyForces(int maxDamage,FallofType _fallof){}
	
	protected virtual void ApplyDamage(Rigidbody c,FallofType _fallof, int damage)
	{
			
		if (_fallof == FallofType.Constant)
		 {
			ApplyConstantDamage(c, damage);
		 }
		 else
		 {
			ApplyLinearDamage(c, damage, _fallof);
		 }
	}

    protected void dispatchAudioEffect(){

        Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, attackhitAudioName));
    
    }
	
	protected void dispatchApplyDamageEvent()
	{
		if(ApplyingDamage != null)
			ApplyingDamage();
	}

	protected void ApplyConstantDamage(Rigidbody c, int damage)
	{
		ApplyDamages(c, damage);
	}
	
	private void ApplyDamages(Rigidbody c, int damage)
	{
		AbstractHealth[] health = c.GetComponentsInChildren<AbstractHealth>();
		if(health == null || health.Length < 1)
			return;
		
		foreach(AbstractHealth h in health)
			h.changeHealthBy(-damage);
	}
	
	protected void ApplyLinearDamage(Rigidbody c, int _damage,FallofType _falloff){
		
		ApplyLinearDamage(c, getPositionFalloff(c), _damage,_falloff);
	}
	
	protected void ApplyLinearDamage(Rigidbody c, float fallof,int _damage, FallofType _type)
	{
		// Lerp clamps its factor to 0..1, so damage runs from the full amount at the closest point
		// to the full amount times the falloff multiplier at the radius and beyond. With damage
		// 10, multiplier 0.5 and factor 0.5 this gives 7.5, rounded to 8.
		float multiplierMax = Fallof.getFallofMultiplier(_type) * _damage;
		float damage = Mathf.Lerp(_damage, multiplierMax, fallof);
		
		ApplyDamages(c, Mathf.RoundToInt(damage));
	}
	
	protected float getPositionFalloff(Rigidbody c)
	{
		float sqrDistance = Vector3.SqrMagnitude(ForcePoint.position - c.ClosestPointOnBounds(ForcePoint.position));
		// This is a ratio of squared distances: with radius 2, a closest point 1 away gives 0.25,
		// not 0.5.
		return(sqrDistance/maxSqr);
	}
	
	private void OnDestroy()
	{
		CollectableDoubleSize.BonusSizeStarted -= onDoubleSizeStart;
		CollectableDoubleSize.BonusSizeEnded -= onDoubleSizeEnd;
	}
}
