/*
 * Hooks a delayed explosion effect onto the DamagePoint on the same object: each time it applies
 * damage, a "HammerExplosion" effect appears blastDelay seconds later, at height 1, where the
 * object stood when the damage happened.
 */
using System.Collections;
using UnityEngine;

public class AfterBlast : MonoBehaviour
{
    [SerializeField]
    private float blastDelay;
    private DamagePoint m_damagePoint;

    /// <summary>
    /// With no DamagePoint there is nothing to listen to, so the component removes itself.
    /// </summary>
    private void Start()
    {
        m_damagePoint = transform.GetComponent<DamagePoint>();

        if (m_damagePoint == null)
        {
            Destroy(this);
            return;
        }

        m_damagePoint.ApplyingDamage += blastIt;
    }

    private void OnDestroy()
    {
        if (m_damagePoint != null)
        {
            m_damagePoint.ApplyingDamage -= blastIt;
        }
    }

    private IEnumerator explode()
    {
        // The position is captured before the wait, so the effect lands where the object was, even
        // if it moves during the delay.
        Vector3 position = transform.position;

        yield return new WaitForSeconds(blastDelay);

        position.y = 1f;
        EffectLibrary.getObject("HammerExplosion", position, true);
    }

    private void blastIt()
    {
        StartCoroutine(explode());
    }
}
