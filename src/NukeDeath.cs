/*
 * Death that spawns a "Nuke2" effect at height 0.5 with the object's rotation; it does not call
 * the base, so the object is not destroyed here.
 */
using UnityEngine;

public class NukeDeath : AbstractDeath
{
    public override void die()
    {
        Vector3 position = new Vector3(transform.position.x, 0.5f, transform.position.z);
        EffectLibrary.getObject("Nuke2", position, transform.rotation, true);
    }
}
