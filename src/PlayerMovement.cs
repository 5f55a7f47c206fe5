/*
 * Moves and turns the player through a CharacterController with smoothed velocity and rotation.
 * Callers only set targets: startMoving and stopMoving set targetMovement, setRotation and the
 * lookAt methods set targetRotation, and impact sets a knockback impulse. FixedUpdate eases the
 * current velocity, knockback and turn step toward those targets using a friction factor. Update
 * then applies them once per frame and keeps the height in a narrow band. Frenzy events switch
 * rotation off and on, speed-controller events rescale the move speed, and isPaused halts both
 * loops.
 */
using UnityEngine;
using System;

public class PlayerMovement : MonoBehaviour
{

    /// <summary>
    /// Read only when startMoving builds targetMovement, so a changed speed takes effect on the
    /// next startMoving call.
    /// </summary>
    [SerializeField]
    private float movingSpeed;

    public bool isMoving { get; private set; }

    public bool isRotating { get; private set; }

    private bool isSpeedMultiplied;

    private bool isPaused;

    private PlayerSpeed speedController;

    private CharacterController characterController;
    /// <summary>
    /// Each fixed step adds 7% of the remaining angle to the per-frame turn step.
    /// </summary>
    private const float m_rotateDiffMultiplier = 0.07f;
    private float angleChange;

    private Transform m_transform;

    public event Action startMovingEvent;
    public event Action stopMovingEvent;

    public bool canMove = true;
    public bool canRotate = true;

    private float speedMultiplier = 1.0f;

    private Vector3 speedMultipliedMovement = Vector3.zero;
    private Quaternion targetRotation = Quaternion.identity;
    private Vector3 movement = Vector3.zero;
    private Vector3 targetMovement = Vector3.zero;
    private Vector3 totalMovement = Vector3.zero;
    private Vector3 speedMultipliedTotalMovement = Vector3.zero;
    private Vector3 impactTargetMovement = Vector3.zero;
    private Vector3 impactMovement = Vector3.zero;
    private Vector3 direction = Vector3.zero;

    /// <summary>
    /// Share of the previous value kept in each FixedUpdate smoothing step.
    /// </summary>
    private float friction = 0.8f;
    private float defaultSpeed = 13f;
    /// <summary>
    /// Offset in degrees about the up axis, applied to move directions and to set rotations.
    /// </summary>
    private float cameraRotation = 45.0f;

    void Awake()
    {
        m_transform = transform;

        // Lower-tier devices keep less of the old value each step, so motion and turning settle
        // faster.
        if (PmDeviceInfo.performanceTier <= 2)
        {
            friction = 0.6f;
        }

        speedController = GetComponent<PlayerSpeed>();
        // Removing a handler before adding it prevents a second copy of the same handler being
        // subscribed.
        speedController.movementSpeedChange -= setSpeedMultiplier;
        speedController.movementSpeedChange += setSpeedMultiplier;

        Frenzy.FrenzyStarted -= OnFrenzyStart;
        Frenzy.FrenzyStarted += OnFrenzyStart;

        Frenzy.FrenzyEnded -= OnFrenzyEnd;
        Frenzy.FrenzyEnded += OnFrenzyEnd;

        characterController = gameObject.GetComponent<CharacterController>();

        refreshRotation();
    }

    void Update()
    {
        if (isPaused)
        {
            return;
        }

        if (canRotate)
        {
            // angleChange caps how many degrees RotateTowards may turn this frame; when it is near
            // zero, the turn is skipped.
            if (angleChange > 0.01f)
            {
                m_transform.rotation = Quaternion.RotateTowards(m_transform.rotation, targetRotation, angleChange);
            }
        }

        if (!canMove)
        {
            return;
        }

        totalMovement = movement + impactMovement;
        speedMultipliedMovement = speedMultiplier * targetMovement;
        speedMultipliedTotalMovement = speedMultipliedMovement + impactMovement;

        // Only the branch selected by isSpeedMultiplied applies speedMultiplier, together with the
        // unsmoothed targetMovement.
        if (isSpeedMultiplied)
        {
            characterController.Move(Time.deltaTime * speedMultipliedTotalMovement);
        }
        else
        {
            characterController.Move(Time.deltaTime * totalMovement);
        }

        // A height below 0.001 or above 0.2 is snapped back to 0.1.
        if (m_transform.position.y < 0.001f || m_transform.position.y > 0.2f)
        {
            Vector3 pos = m_transform.position;
            pos.y = 0.1f;
            m_transform.position = pos;
        }
    }

    void FixedUpdate()
    {
        if (isPaused)
        {
            return;
        }

        if (canRotate)
        {
            float angleDiff = Quaternion.Angle(targetRotation, m_transform.rotation);
            // For example, with a 90 degree gap, friction 0.8 and a step of 0, the step becomes
            // 6.3; the next step is 0.8 × 6.3 plus 7% of the remaining gap.
            angleChange *= friction;
            angleChange += angleDiff * m_rotateDiffMultiplier;
        }

        if (!canMove)
        {
            return;
        }

        // Each step gives target − (1 − friction) × old. From rest, with a target of 13 and
        // friction 0.8, the values run 13, 10.4, 10.92 and settle at 13 / 1.2 ≈ 10.83; the same
        // applies to movement below.
        Vector3 impactTargetValue = impactTargetMovement - impactMovement;
        impactMovement *= friction;
        impactMovement += impactTargetValue;

        // The knockback target shrinks by 10% each fixed step, so an impact fades even with no
        // further calls.
        impactTargetMovement *= 0.9f;

        Vector3 targetValue = targetMovement - movement;
        movement *= friction;
        movement += targetValue;
    }

    void OnDestroy()
    {
        speedController.movementSpeedChange -= setSpeedMultiplier;

        Frenzy.FrenzyStarted -= OnFrenzyStart;
        Frenzy.FrenzyEnded -= OnFrenzyEnd;
    }

    void setSpeedMultiplier(float _multiplier)
    {
        movingSpeed = defaultSpeed * _multiplier;
    }

    public void startMoving(Vector3 _direction)
    {
        isMoving = true;

        // Fires on every call, even when already moving or when canMove is false.
        if (startMovingEvent != null)
        {
            startMovingEvent();
        }

        if (!canMove)
        {
            return;
        }

        // The move direction is turned by cameraRotation, so an input of (0, 0, 1) becomes about
        // (0.707, 0, 0.707).
        direction = Quaternion.AngleAxis(cameraRotation, Vector3.up) * _direction;

        targetMovement = movingSpeed * direction;
    }

    /// <summary>
    /// Returns early unless moving, so repeated calls raise stopMovingEvent only once.
    /// </summary>
    public void stopMoving()
    {
        if (!isMoving)
        {
            return;
        }

        if (stopMovingEvent != null)
        {
            stopMovingEvent();
        }
        isMoving = false;

        targetMovement = Vector3.zero;
    }

    /// <summary>
    /// Only sets the flag; the actual turning follows targetRotation.
    /// </summary>
    public void startRotating(Vector3 _rotation)
    {
        isRotating = true;
    }

    public void stopRotating()
    {
        isRotating = false;
    }

    public void setPosition(Vector3 _position)
    {
        m_transform.position = _position;
    }

    public void setRotationImmediately(Vector3 _rotation)
    {
        Vector3 forward = _rotation;
        // The Euler rotation is composed with the 45 degree offset, and both the transform and the
        // target are set, so no eased turn follows.
        Quaternion targetRotation = Quaternion.Euler(forward) * Quaternion.AngleAxis(cameraRotation, Vector3.up);
        m_transform.rotation = targetRotation;
        this.targetRotation = targetRotation;
    }

    public void setRotation(Vector3 _rotation)
    {
        Vector3 forward = _rotation;
        this.targetRotation = Quaternion.Euler(forward) * Quaternion.AngleAxis(cameraRotation, Vector3.up);
    }

    public void lookAt(Vector3 _targetPosition)
    {
        lookAt(_targetPosition, 0.0f);
    }

    public void lookAt(Vector3 _targetPosition, float _correction)
    {
        Vector3 lookDirection = _targetPosition - m_transform.position;

        // Flattening the direction keeps the turn on the horizontal plane.
        lookDirection.y = 0.0f;

        Quaternion newRot = Quaternion.LookRotation(lookDirection);

        // Adds -90 degrees plus the correction to the yaw, so a correction of 30 gives -60.
        newRot.eulerAngles += new Vector3(0.0f, -90.0f + _correction, 0.0f);

        targetRotation = newRot;
    }


    public void lookImmediatelyAt(Vector3 _targetPosition)
    {
        lookImmediatelyAt(_targetPosition, 0.0f);
    }

    public void lookImmediatelyAt(Vector3 _targetPosition, float _correction)
    {
        Vector3 lookDirection = _targetPosition - m_transform.position;

        lookDirection.y = 0.0f;

        Quaternion newRot = Quaternion.LookRotation(lookDirection);

        newRot.eulerAngles += new Vector3(0.0f, -90.0f + _correction, 0.0f);

        m_transform.rotation = newRot;
        targetRotation = newRot;
    }

    public void refreshRotation()
    {
        targetRotation = transform.rotation;
    }

    /// <summary>
    /// A gap under 2 degrees counts as done, so callers can poll this while the turn eases in.
    /// </summary>
    public bool isRotationCompleteEnough()
    {
        float deg = Quaternion.Angle(m_transform.rotation, targetRotation);

        return deg < 2.0f;
    }

    public void impact(Vector3 _impactForce)
    {
        // Replaces any remaining knockback instead of adding to it.
        impactTargetMovement = _impactForce;
    }

    public void die()
    {
        stopMoving();
        stopRotating();
        // Disabling the component stops Update and FixedUpdate, so any velocity left over is no
        // longer applied.
        enabled = false;
    }

    public void setMovementSpeed(float speed)
    {
        movingSpeed = speed;
    }

    private void OnPauseGame()
    {
        // Clears the target velocity; the current velocity stays stored but is not applied while
        // paused.
        isPaused = true;
        stopMoving();
    }

    private void OnResumeGame()
    {
        isPaused = false;
    }

    private void OnFrenzyStart()
    {
        // During a frenzy, new targetRotation values are still stored, and turning toward the
        // latest one resumes when the frenzy ends.
        canRotate = false;
    }

    private void OnFrenzyEnd()
    {
        canRotate = true;
    }
}
