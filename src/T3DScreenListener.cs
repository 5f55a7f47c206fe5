/*
 * Shifts a 3D object horizontally to follow the 2D container's scroll. Start records the rest
 * position, and after the end of that frame Init computes a pixel-to-world factor and registers
 * with T2DContainer. On each containerPositionChanged call, x is set to restPosition.x minus the
 * change times modifier, and the move is applied one frame later. The registered flag keeps Enable
 * and Disable from registering twice or unregistering twice.
 */
using UnityEngine;
using System.Collections;

public class T3DScreenListener : MonoBehaviour, TDEntity {

    protected Transform m_transform;
    protected Vector3 restPosition;
    protected float modifier;

    private bool registered = false;

    public void Awake()
    {
        m_transform = transform;
    }

	// Use this for initialization
	protected void Start () {
        restPosition = transform.position;
        StartCoroutine(initNextFrame());
	}

    private IEnumerator initNextFrame()
    {
        yield return new WaitForEndOfFrame();
        Init();
    }

    protected virtual void Init()
    {
        // Until Init runs, modifier is 0 and a change leaves x at restPosition.x.
        modifier = T3D.GetPixelWorldWidth(transform.position.z);
        T2DContainer.registerContainerListener(this);
        registered = true;
    }

    public void containerPositionChanged(Vector3 _change)
    {
        if (m_transform == null) return;
        Vector3 tempPos = m_transform.position;
        // Example: a rest x of 0, a change of 100 and a modifier of 0.01 give x = -1. y and z keep
        // their current values.
        tempPos.x = restPosition.x - _change.x * modifier;
        StartCoroutine(UpdatePosition(tempPos));
    }

    public void destroy()
    {
        StopAllCoroutines();
        if (registered) {
            T2DContainer.unRegisterContainerListener(this);
            registered = false;
        }
    }

    public IEnumerator UpdatePosition(Vector3 tempPosition) {
        yield return null;    // let Update() of script that changed m_transform.position finish
        m_transform.position = tempPosition;
    }

    public void DisableContainer()
    {
        if (registered) {
            // Cancels any queued UpdatePosition, so a pending move cannot land after
            // unregistering.
            StopAllCoroutines();
            T2DContainer.unRegisterContainerListener(this);
            registered = false;
        }
    }

    public void EnableContainer()
    {
        if (!registered) {
            T2DContainer.registerContainerListener(this);
            registered = true;
        }
    }

}
