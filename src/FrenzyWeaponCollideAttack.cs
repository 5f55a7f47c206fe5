using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The frenzy whirlwind's damage, on the weapon. While enabled, each prop body that comes within
/// the weapon's reach takes the damage and a push once, until it leaves the reach again.
/// </summary>
public class FrenzyWeaponCollideAttack : DamagePoint
{
	[SerializeField]
	private int damage = 100;

	private bool weaponEnabled;
	private List<Rigidbody> touchedBodies = new List<Rigidbody>();

	public void enableWeapon(bool _enable)
	{
		weaponEnabled = _enable;
		touchedBodies.Clear();
	}

	void Update()
	{
		if (weaponEnabled)
		{
			ApplyForces(damage, FallofType.Constant);
		}
	}

	public override void ApplyForces(int maxDamage, FallofType _fallof)
	{
		List<Rigidbody> bodies = new List<Rigidbody>();
		Collider[] colliders = Physics.OverlapSphere(transform.position, radius, impactCollisionMask);

		foreach (Collider col in colliders)
		{
			Rigidbody body = col.attachedRigidbody;
			if (body == null || bodies.Contains(body))
				continue;

			bodies.Add(body);
			if (touchedBodies.Contains(body) || !body.gameObject.active)
				continue;

			ApplyDamage(body, _fallof, maxDamage);

			if (body.gameObject.active)
			{
				body.AddExplosionForce(getForce(body), transform.position, radius);
			}
		}

		touchedBodies = bodies;
	}
}
