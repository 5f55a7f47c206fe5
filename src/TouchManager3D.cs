using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands the touches that the 2D layer did not consume to the 3D buttons under them, as seen by
/// T3D's camera. Only the object a finger began on hears from that finger: press, rollOut and
/// rollIn as the finger leaves and comes back, then release over it or releaseOutside.
/// </summary>
public static class TouchManager3D
{
	public static int uiLayerMask;

	static Dictionary<int, TouchDataStruct> touches = new Dictionary<int, TouchDataStruct>();

	public static void update()
	{
		Camera cam = T3D.getCamera();
		if (cam == null)
			return;

		foreach (Touch touch in Input.touches)
		{
			TouchDataStruct data;

			if (touch.phase == TouchPhase.Began)
			{
				touches.Remove(touch.fingerId);
				if (TouchManager2D.isConsumed(touch.fingerId))
					continue;

				data = new TouchDataStruct();
				data.fingerId = touch.fingerId;
				data.touchedObject = objectAt(cam, touch.position);
				if (data.touchedObject == null)
					continue;

				data.touchStartedInsideObject = true;
				data.touchIsInsideObject = true;
				touches[touch.fingerId] = data;
				send(data.touchedObject, TouchEventType.press);
				continue;
			}

			if (!touches.TryGetValue(touch.fingerId, out data))
				continue;

			// The button may have been destroyed while the finger was down.
			if (data.touchedObject == null)
			{
				touches.Remove(touch.fingerId);
				continue;
			}

			bool inside = touch.phase != TouchPhase.Canceled && objectAt(cam, touch.position) == data.touchedObject;

			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				touches.Remove(touch.fingerId);
				send(data.touchedObject, inside ? TouchEventType.release : TouchEventType.releaseOutside);
			}
			else if (inside != data.touchIsInsideObject)
			{
				data.touchIsInsideObject = inside;
				touches[touch.fingerId] = data;
				send(data.touchedObject, inside ? TouchEventType.rollIn : TouchEventType.rollOut);
			}
		}
	}

	static GameObject objectAt(Camera _camera, Vector2 _screenPosition)
	{
		RaycastHit hit;
		if (Physics.Raycast(_camera.ScreenPointToRay(_screenPosition), out hit, Mathf.Infinity, uiLayerMask))
		{
			return hit.collider.gameObject;
		}
		return null;
	}

	static void send(GameObject _object, TouchEventType _type)
	{
		_object.SendMessage("handleTouch", new TouchDataObject(_type, true), SendMessageOptions.DontRequireReceiver);
	}
}
