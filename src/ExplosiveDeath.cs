/*
 * Death that spawns an explosion effect near ground level (height 0.2), then destroys the object
 * through the base.
 */
using UnityEngine;

public class ExplosiveDeath : AbstractDeath
{
    public override void die()
    {
        Vector3 position = new Vector3(transform.position.x, 0.2f, transform.position.z);
        EffectLibrary.CreateExplosion(position);

        base.die();
    }
}
