/*
 * Base death behaviour: by default, dying just destroys the whole game object.
 */
using UnityEngine;

public abstract class AbstractDeath : MonoBehaviour
{
    public virtual void die()
    {
        Destroy(gameObject);
    }
}
