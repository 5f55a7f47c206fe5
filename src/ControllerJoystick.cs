using UnityEngine;

/// <summary>
/// The on-screen movement stick of a ControllerGroup: it takes the finger that presses it and
/// reports the finger's offset from its centre, in -1..1 of its radius, until the finger lifts.
/// </summary>
public class ControllerJoystick : ControllerButton
{
	public bool m_isDigital;

	public ControllerJoystick(ControllerGroup _group) : base(_group, T2DSpriteFrames.MoveJoystick)
	{
	}

	public override void handleTouch(TouchEventType _type, bool _startedInside, int _touchId)
	{
		base.handleTouch(_type, _startedInside, _touchId);
		if (_touchId == m_fingerId && _type != TouchEventType.press)
			steer();
	}

	protected override void pressed()
	{
		steer();
	}

	protected override void released()
	{
		m_group.joystickReleased();
	}

	/// <summary>
	/// Turns the held finger's offset from the centre into the group's frame and passes it on.
	/// </summary>
	protected void steer()
	{
		foreach (Touch touch in Input.touches)
		{
			if (touch.fingerId != m_fingerId)
				continue;

			Vector3 offset = entityEngine.m_camera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0)) - m_position;
			offset.z = 0;
			Vector2 direction = Quaternion.AngleAxis(-m_angle, Vector3.forward) * offset / (m_frame.width * 0.5f * m_scale);
			direction = Vector2.ClampMagnitude(direction, 1);

			m_group.joystickMoved(direction);
			return;
		}
	}
}
