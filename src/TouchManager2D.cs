using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands the engine's touches to the 2D entities under them, in UI world units of the entity
/// engine's camera. An entity follows one finger: the one that began inside it, or else the first
/// one that began while it was idle. That finger gets press, rollOut and rollIn at the edge, move,
/// then release or releaseOutside, each with whether it began inside. A touch that begins inside
/// an entity that consumes touches goes to no entity made before it and, for as long as the finger
/// stays down, isConsumed tells the 3D layer to leave it alone. Every touch also drives the swipe
/// container, so a press on a button can grow into a swipe.
/// </summary>
public static class TouchManager2D
{
	static TouchStruct[] touches = new TouchStruct[0];
	static HashSet<int> consumedFingers = new HashSet<int>();
	
	/// <summary>
	/// Whether the finger's touch began on a 2D entity that consumes touches; true from that
	/// frame until the frame the finger lifts, both included.
	/// </summary>
	public static bool isConsumed(int _fingerId)
	{
		for(int i = 0; i < touches.Length; i++)
		{
			if(touches[i].fingerId == _fingerId) return touches[i].wasConsumed;
		}
		return false;
	}
	
	public static void update()
	{
		Touch[] engineTouches = Input.touches;
		touches = new TouchStruct[engineTouches.Length];
		
		for(int i = 0; i < engineTouches.Length; i++)
		{
			touches[i].fingerId = engineTouches[i].fingerId;
			touches[i].position = engineTouches[i].position;
			touches[i].deltaPosition = engineTouches[i].deltaPosition;
			touches[i].phase = engineTouches[i].phase;
			
			if(touches[i].phase == TouchPhase.Began)
			{
				consumedFingers.Remove(touches[i].fingerId);
				if(beginTouch(touches[i])) consumedFingers.Add(touches[i].fingerId);
			}
			else
			{
				followTouch(touches[i]);
			}
			
			touches[i].wasConsumed = consumedFingers.Contains(touches[i].fingerId);
			if(touches[i].phase == TouchPhase.Ended || touches[i].phase == TouchPhase.Canceled)
				consumedFingers.Remove(touches[i].fingerId);
			
			T2DContainer.UpdateCurrentPosition(touches[i].position, touches[i].deltaPosition, touches[i].phase);
		}
	}
	
	/// <summary>
	/// Returns whether an entity consumed the touch.
	/// </summary>
	static bool beginTouch(TouchStruct _touch)
	{
		FEntityEngine engine = T2D.entityEngine;
		Vector3 point = toWorld(_touch.position);
		bool consumed = false;
		
		for(int id = engine.m_entities.Length - 1; id >= 0; id--)
		{
			if(!engine.m_entities[id].alive || !engine.m_entities[id].hasTouchData || !engine.m_entities[id].hasLogicObject)
				continue;
			
			bool inside = !consumed && engine.isInside(id, point);
			int followed = engine.m_entities[id].touchData.fingerId;
			if(!inside && followed != -1 && followed != _touch.fingerId)
				continue;
			
			engine.m_entities[id].touchData.fingerId = _touch.fingerId;
			engine.m_entities[id].touchData.contactStartedInside = inside;
			engine.m_entities[id].touchData.wasInside = inside;
			
			if(inside)
			{
				consumed = engine.m_entities[id].touchData.consumeTouches;
				engine.m_entities[id].logicObject.handleTouch(TouchEventType.press, true, _touch.fingerId);
			}
		}
		return consumed;
	}
	
	static void followTouch(TouchStruct _touch)
	{
		FEntityEngine engine = T2D.entityEngine;
		Vector3 point = toWorld(_touch.position);
		bool ended = _touch.phase == TouchPhase.Ended || _touch.phase == TouchPhase.Canceled;
		
		for(int id = engine.m_entities.Length - 1; id >= 0; id--)
		{
			if(!engine.m_entities[id].alive || !engine.m_entities[id].hasLogicObject || engine.m_entities[id].touchData.fingerId != _touch.fingerId)
				continue;
			
			TouchData data = engine.m_entities[id].touchData;
			IEntityLogic logic = engine.m_entities[id].logicObject;
			bool inside = _touch.phase != TouchPhase.Canceled && engine.isInside(id, point);
			
			if(ended)
			{
				engine.m_entities[id].touchData.fingerId = -1;
				logic.handleTouch(inside ? TouchEventType.release : TouchEventType.releaseOutside, data.contactStartedInside, _touch.fingerId);
				continue;
			}
			
			engine.m_entities[id].touchData.wasInside = inside;
			if(inside != data.wasInside)
				logic.handleTouch(inside ? TouchEventType.rollIn : TouchEventType.rollOut, data.contactStartedInside, _touch.fingerId);
			if(_touch.phase == TouchPhase.Moved && engine.m_entities[id].alive)
				logic.handleTouch(TouchEventType.move, data.contactStartedInside, _touch.fingerId);
		}
	}
	
	static Vector3 toWorld(Vector2 _screenPosition)
	{
		return T2D.entityEngine.m_camera.ScreenToWorldPoint(new Vector3(_screenPosition.x, _screenPosition.y, 0));
	}
}
