/*
 * Damage point that hits every rigidbody found in a sphere and pushes it along this point's
 * forward direction, with the push weakening toward the edge, then plays an audio effect if any
 * collider was in range.
 */
using UnityEngine;

public class DirectionalSphereDamagePoint : DamagePoint
{
    /// <summary>
    /// Damage goes to every body found, but the push is added only when the scaled force reaches
    /// DamagePoint.minForceValue and the object is still active, since applying damage can
    /// deactivate it.
    /// </summary>
    public override void ApplyForces(int maxDamage, FallofType _fallof)
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, radius, impactCollisionMask);

        foreach (Collider col in colliders)
        {
            Rigidbody body = col.attachedRigidbody;

            // if thre is a rigidbody
            if (body != null)
            {
                float forceModifier = getForceModifier(body);

                // apply falloff dmg
                ApplyDamage(body, _fallof, maxDamage);

                // apply force
                if (forceModifier >= DamagePoint.minForceValue)
                {
                    if(body != null && body.gameObject.active)
                    {
                        // The push is the force modifier along transform.forward, applied at the
                        // point of the body's bounds closest to this point so it can also spin the
                        // body, plus a small fixed radial explosion force.
                        Vector3 direction = transform.forward * forceModifier;
                        Vector3 hitPoint = getForceDirection(body);

                        body.AddForceAtPosition(direction, hitPoint, ForceMode.VelocityChange);
                        body.AddExplosionForce(2f, transform.position, radius);
                    }
                }
            }

        }

        // if something was hit
        if (colliders.Length > 0)
        {
            dispatchAudioEffect();
        }
    }

    private Vector3 getForceDirection(Rigidbody body)
    {
        return body.ClosestPointOnBounds(transform.position);
    }

    /// <summary>
    /// Lerps from the full force toward zero by the position falloff, e.g. force 10 at falloff 0.25
    /// gives 7.5, and falloff 1 gives 0.
    /// </summary>
    private float getForceModifier(Rigidbody _body)
    {
        return Mathf.Lerp(getForce(_body), 0f, getPositionFalloff(_body));
    }
}
