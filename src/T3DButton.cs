using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the 3D shop buttons. A touch released over the button that also began on it calls
/// onButtonRelease, and a cooldown follows; during a screen drag all input is ignored.
/// </summary>
public abstract class T3DButton : MonoBehaviour, TDEntity
{
	public bool isCoolingDown { get; protected set; }
	protected bool disabledByDrag;
	protected float cooldownTime;

	protected Renderer originalRenderer;
	protected Texture originalTexture;

	public virtual void Awake()
	{
		T2DContainer.ScreenDragStarted += onDragStart;
		T2DContainer.ScreenSwitched += onDragEnd;
		isCoolingDown = false;

		// TouchManager3D only finds objects through a box collider.
		if (collider == null)
		{
			gameObject.AddComponent<BoxCollider>();
		}

		originalRenderer = GetComponentInChildren<Renderer>();
		if (originalRenderer != null)
		{
			originalTexture = originalRenderer.material.mainTexture;
		}
	}

	private void onDragStart()
	{
		disabledByDrag = true;
	}

	private void onDragEnd(int _screen)
	{
		disabledByDrag = false;
	}

	public void handleTouch(TouchDataObject _touchDataObject)
	{
		if (isCoolingDown || disabledByDrag)
			return;

		if (_touchDataObject.touchEventType == TouchEventType.release && _touchDataObject.startedInside)
		{
			onButtonRelease();
			StartCoroutine(activateCooldown());
		}
	}

	protected abstract void onButtonRelease();

	public virtual IEnumerator activateCooldown()
	{
		isCoolingDown = true;
		yield return new WaitForSeconds(cooldownTime);
		isCoolingDown = false;
	}

	public virtual void destroy()
	{
		Destroy(gameObject);
	}

	public void containerPositionChanged(Vector3 _change)
	{
	}

	private void OnDestroy()
	{
		T2DContainer.ScreenDragStarted -= onDragStart;
		T2DContainer.ScreenSwitched -= onDragEnd;
	}
}
