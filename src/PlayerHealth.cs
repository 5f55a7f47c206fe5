/*
 * Player health that, on Start, finds its Player in GameModule by this object's instance id and
 * keeps the base death behaviour.
 */
using UnityEngine;

public class PlayerHealth : AbstractHealth
{
    public Player playerReference;

    public void Start()
    {
        playerReference = GameModule.instance.getPlayerWithObjectId(this.gameObject.GetInstanceID());
    }

    public override void die()
    {
        base.die();
    }
}
