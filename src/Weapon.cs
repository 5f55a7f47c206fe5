using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Weapon class to handle player's weapon and close combat.
/// </summary>
public class Weapon : MonoBehaviour
{

    // Events
    public event Action<bool> AttackCompleted = delegate { };

    // Attributes
    [SerializeField]
    private Attack[] attacks;

    [SerializeField]
    private float weaponSpeedModifier = 1.0f;

    [SerializeField]
    private float weaponMovementSpeedModifier = 1.0f;

    private float attackSpeedModifier;

    private PlayerSpeed speedController;

    public float damageMultiplier = 1.0f;

    private Attack currentAttack;
    List<GameObject> damagePoints;

    private Queue<Attack> attackQueue;

    private float attackWillEnd;
    private float timeToHit;
    private int currentAttackIndex;
    private bool alreadyDestroyed;

    private string weaponName;
    private string weaponAudioName;

    private FrenzyWeaponCollideAttack frenzyCollider;

    void Awake()
    {
        attackQueue = new Queue<Attack>(2);
        attackSpeedModifier = 1.0f;
        // Drops the last 7 characters of the object name, so the prefab name must carry a
        // 7-character suffix or Substring throws.
        weaponName = gameObject.name.Substring(0, gameObject.name.Length - 7);
        weaponAudioName = weaponName + "Swing";
        frenzyCollider = GetComponentInChildren<FrenzyWeaponCollideAttack>();
    }

    void Start()
    {
        speedController = transform.root.GetComponent<PlayerSpeed>();
        // Removing before adding keeps the handler from being subscribed twice.
        speedController.attackAnimationSpeedChange -= OnAnimationSpeedChange;
        speedController.attackAnimationSpeedChange += OnAnimationSpeedChange;
        speedController.weaponSpeedModifier = weaponSpeedModifier;
        speedController.weaponMoveSpeedModifier = weaponMovementSpeedModifier;
        CollectableDoubleSize.BonusSizeStarted += new Action(onSuperSize);
        CollectableDoubleSize.BonusSizeEnded += new Action(onSuperSizeEnd);
        GameModule.gameEnded += new Action(AbortAttack);
    }

    private void onSuperSize()
    {
        // Triple damage for the length of the double-size bonus, applied in ApplyDamage.
        damageMultiplier = 3.0f;
    }

    private void onSuperSizeEnd()
    {
        damageMultiplier = 1.0f;
    }

    void OnAnimationSpeedChange(float _newAnimationSpeedModifier)
    {
        attackSpeedModifier = _newAnimationSpeedModifier;
    }

    public void BindDamagePointsToPlayer(Transform player)
    {
        // Each attack's damage point prefab is replaced by a per-player instance parented through
        // a helper at the player's origin, so calling this twice reinstantiates from the
        // instances. The helpers are kept, so destroying them takes their points along.
        damagePoints = new List<GameObject>();

        foreach (Attack attack in attacks)
        {
            DamagePoint instantiatedPoint = (DamagePoint)MonoBehaviour.Instantiate(attack.damagePoint);
            GameObject pointHelper = new GameObject("Helper");
            pointHelper.transform.localEulerAngles = new Vector3(0, 0, 0);

            instantiatedPoint.transform.parent = pointHelper.transform;

            instantiatedPoint.setAttackAudioWeaponName(weaponName);

            damagePoints.Add(pointHelper);

            pointHelper.transform.parent = player;
            pointHelper.transform.localPosition = Vector3.zero;
            pointHelper.transform.localRotation = Quaternion.identity;
            attack.damagePoint = instantiatedPoint;
        }
    }




    /// <summary>
    /// Executes the attack when it is in a 'queue'
    /// </summary>
    public void ComboAttack()
    {
        // A single-attack weapon has no combo, so any queued press is dropped.
        if (attacks.Length > 1)
        {
            currentAttack = attackQueue.Dequeue();
            ApplyAttack();
        }
        else
        {
            attackQueue.Clear();
        }
    }

    /// <summary>
    /// Whether the player may move during the current attack.
    /// </summary>
    /// <returns></returns>
    public bool allowMovement()
    {
        if (currentAttack == null)
        {
            return true;
        }
        return currentAttack.canMove;
    }


    /// <summary>
    /// When player presses fire button.
    /// </summary>
    /// <returns></returns>
    public void Attack()
    {
        if (currentAttack == null)
        {
            currentAttackIndex = 0;
            currentAttack = attacks[currentAttackIndex];

            ApplyAttack();
        }
        else if (attackQueue.Count < 1 && attacks.Length > 1)
        {
            attackQueue.Enqueue(attacks[getNextAttackIndex()]);
        }

    }


    /// <summary>
    /// Aborts the attack and removes the combo (if any).
    /// </summary>
    public void AbortAttack()
    {
        StopAllCoroutines();
        attackQueue.Clear();
        currentAttackIndex = 0;
        currentAttack = null;
    }

    private void ApplyAttack()
    {
        if (alreadyDestroyed)
        {
            return;
        }


        // The hit frame is counted at 60 fps and scaled by the speed modifier, for example frame
        // 30 at speed 2.0 gives 0.25 seconds.
        float delay = (1.0f / attackSpeedModifier) * (currentAttack.animationFrame / 60.0f);
        StartCoroutine(ExecuteHit(delay));

        // The extra 0.01 seconds makes completion land after the hit coroutine fires at the same
        // speed.
        StartCoroutine(Complete((1.0f / attackSpeedModifier) * currentAnimation().length + 0.01f));

    }

    /// <summary>
    /// Gets the next attack from array. When reaches to bottom it goes back to top.
    /// </summary>
    /// <returns>The next attack index</returns>
    private int getNextAttackIndex()
    {
        currentAttackIndex++;

        if (currentAttackIndex == attacks.Length)
        {
            currentAttackIndex = 0;
        }
        return currentAttackIndex;
    }

    /// <summary>
    /// Complete the attack and handle the combo (if any).
    /// </summary>
    /// <param name="delay">Delay.</param>
    private IEnumerator Complete(float delay)
    {
        attackWillEnd = Time.time + delay;
        yield return new WaitForSeconds(delay);
        // Clearing the attack before raising the event lets handlers call ComboAttack or Attack
        // into a free slot.
        currentAttack = null;

        // Passes true when a combo attack is waiting in the queue.
        AttackCompleted(!(attackQueue.Count == 0));
    }

    /// <summary>
    /// Called when game is paused.
    /// </summary>
    private void OnPauses()
    {
        Debug.LogError("Not implemented");
    }

    /// <summary>
    /// Called when game is un-paused (resumes
    /// </summary>
    private void Resumes()
    {
        if (currentAttack != null)
        {
            timeToHit = timeToHit - Time.time;
            attackWillEnd = attackWillEnd - Time.time;
        }

        StartCoroutine(ExecuteHit(timeToHit));
        StartCoroutine(Complete(currentAnimation().length));
    }


    /// <summary>
    /// Executes the hit after the given delay.
    /// </summary>

    private IEnumerator ExecuteHit(float delay)
    {
        timeToHit = Time.time + delay;
        yield return new WaitForSeconds(delay);
        // delay based on the animation hit point

        Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, weaponAudioName));
        ApplyDamage();
    }

    /// <summary>
    /// Returns the current animation clip. (if any)
    /// </summary>
    /// <returns>The animation.</returns>
    public AnimationClip currentAnimation()
    {
        if (currentAttack == null)
        {
            return null;
        }
        return currentAttack.animation;
    }

    /// <summary>
    /// Cleans up subscriptions and damage points when destroyed.
    /// </summary>
    private void OnDestroy()
    {
        // Set first so that any coroutine still resuming this frame skips its attack and damage.
        alreadyDestroyed = true;
        GameModule.gameEnded -= new Action(AbortAttack);
        speedController.attackAnimationSpeedChange -= OnAnimationSpeedChange;
        AbortAttack();
        if (damagePoints != null)
        {
            for (int i = 0; i < damagePoints.Count; i++)
            {
                Destroy(damagePoints[i]);
                damagePoints[i] = null;
            }
        }
        CollectableDoubleSize.BonusSizeStarted -= new Action(onSuperSize);
        CollectableDoubleSize.BonusSizeEnded -= new Action(onSuperSizeEnd);
        attackQueue.Clear();
        attackQueue = null;
        damagePoints = null;
    }

    private void ApplyDamage()
    {
        if (alreadyDestroyed)
        {
            return;
        }

        // An aborted attack leaves a pending hit with nothing to apply.
        if (currentAttack == null)
        {
            return;
        }
        // Rounded after scaling, for example damage 7 times 3.0 gives 21.
        int damage = Mathf.RoundToInt(currentAttack.damage * damageMultiplier);
        currentAttack.damagePoint.ApplyForces(damage, currentAttack.damagaFallofType);
    }

    public void enableFrenzyAttack(bool _enable)
    {
        frenzyCollider.enableWeapon(_enable);
    }

}
