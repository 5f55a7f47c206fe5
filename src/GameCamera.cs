/*
 * Moves the single game camera between a menu pose and a pose offset from the player, easing
 * position and rotation each frame with ConstantTime.deltaTime so the motion keeps its pace under
 * slow motion or pause. Game-state callbacks choose the target and whether the camera keeps
 * retargeting the player every frame.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    /// <summary>
    /// Static and set in Start from the object named "GameCamera", so other code can read it only
    /// after that Start has run.
    /// </summary>
    public static Camera cam;
    private float movementDamping = 2f;
    private float rotationDamping = 2f;
    private bool isInterpolatingMovement;
    private bool isInterpolatingRotation;
    private Vector3 cameraTargetPosition;
    private Quaternion cameraTargetRotation;
    public Transform cameraPointMenu;
    public Transform cameraPointPlayer;
    public bool followPlayer;
    public Player playerRef;
    private Transform cameraTransform;

    public void Start()
    {
        // Uses the object's legacy camera component; if no object has that name, this line throws.
        cam = GameObject.Find("GameCamera").camera;
        cameraTransform = cam.transform;
        zoomToMenu();
    }

    public void Update()
    {
        if (followPlayer)
        {
            zoomToPlayer();
        }

        if (isInterpolatingMovement)
        {
            // Lerping a fraction of the remaining gap each frame gives an ease-out: with damping 7
            // at 60 fps, about 12% of the gap closes per frame, and movement stops once the camera
            // is within one unit.
            cameraTransform.position = Vector3.Lerp(cam.transform.position, cameraTargetPosition, ConstantTime.deltaTime * movementDamping);
            if (Vector3.Distance(cameraTransform.position, cameraTargetPosition) < 1f)
            {
                isInterpolatingMovement = false;
            }
        }

        if (isInterpolatingRotation)
        {
            cam.transform.rotation = Quaternion.Lerp(cameraTransform.rotation, cameraTargetRotation, ConstantTime.deltaTime * rotationDamping);
            // Unity's quaternion equality is approximate, so this ends once the rotation is
            // practically at the target.
            if (cameraTransform.rotation == cameraTargetRotation)
            {
                isInterpolatingRotation = false;
            }
        }
    }

    public void OnEnterIngame()
    {
        if (GameModule.isInTutorialMode())
        {
            zoomToPlayer();
            followPlayer = true;
        }
    }

    /// <summary>
    /// Ends with following turned on, so from the next frame Update retargets the player every
    /// frame.
    /// </summary>
    public void OnStartCountDown()
    {
        zoomToSpawnPoint();
        zoomToPlayer();
        followPlayer = true;
    }

    public void OnExitIngame()
    {
        followPlayer = false;
    }

    public void OnTutorialEnter()
    {
        zoomToSpawnPoint();
    }

    public void zoomToSpawnPoint()
    {
        // The target is the player camera offset added to the spawning point's position; an object
        // named "-SpawningPoint" must exist, and the rotation target is left unchanged.
        cameraTargetPosition = cameraPointPlayer.position + GameObject.Find("-SpawningPoint").transform.position;
        isInterpolatingMovement = true;
        movementDamping = 7f;
    }

    private void zoomToPlayer()
    {
        // Takes the first player from GameModule when none is set; if the character is still
        // missing, the target is just the offset point itself.
        if (playerRef == null)
        {
            playerRef = GameModule.instance.players[0];
        }

        cameraTargetPosition = cameraPointPlayer.position;
        if ((playerRef != null) && playerRef.character != null)
        {
            cameraTargetPosition += playerRef.character.transform.position;
        }

        isInterpolatingMovement = true;
        movementDamping = 7f;

        cameraTargetRotation = cameraPointPlayer.rotation;
        isInterpolatingRotation = true;
        rotationDamping = 7f;
    }

    /// <summary>
    /// Menu moves use damping 4, slower than the 7 used toward the player and spawn point.
    /// </summary>
    private void zoomToMenu()
    {
        cameraTargetPosition = cameraPointMenu.position;
        isInterpolatingMovement = true;
        movementDamping = 4f;

        cameraTargetRotation = cameraPointMenu.rotation;
        isInterpolatingRotation = true;
        rotationDamping = 4f;
    }
}
