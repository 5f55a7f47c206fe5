/*
 * Radial damage point: it damages each active rigidbody in its sphere and throws it outward from a
 * centre lowered to height 0.3. It plays audio when any collider was found and always raises the
 * apply-damage event at the end.
 */
using UnityEngine;

public class ExplosionDamagePoint : DamagePoint
{
    public override void ApplyForces(int damage, FallofType _fallof)
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, radius, impactCollisionMask);
        foreach (Collider col in colliders)
        {
            Rigidbody body = col.attachedRigidbody;
            if (body != null && body.gameObject.active)
            {
                ApplyDamage(body, _fallof, damage);

                // Checked again because applying damage can deactivate the body, and force is only
                // added to bodies still active.
                if (body.gameObject.active)
                {
                    float forceModifier = getForce(body);

                    if (forceModifier > DamagePoint.minForceValue)
                    {
                        Vector3 center = transform.position;
                        center.y = 0.3f;
                        // A radius 1.6 times the search radius softens the force falloff for
                        // bodies near the sphere's edge, and the upwards modifier of 2 lifts them.
                        body.AddExplosionForce(forceModifier, center, radius * 1.6f, 2f);
                    }
                }
            }
        }

        // if something was hit
        if (colliders.Length > 0)
        {
            dispatchAudioEffect();
        }

        // other
        dispatchApplyDamageEvent();
    }
}
