/*
 * Death that spawns smoke three units above the object, then destroys it through the base.
 */
using UnityEngine;

public class SmokyDeath : AbstractDeath
{
    public override void die()
    {
        Vector3 position = new Vector3(transform.position.x, transform.position.y + 3f, transform.position.z);
        EffectLibrary.CreateSmoke(position);

        base.die();
    }
}
