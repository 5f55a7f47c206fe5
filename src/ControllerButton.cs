/*
 * Turns touches on a round UI entity into shoot calls on its ControllerGroup. The button exists on
 * screen only between enable and disable. Position, scale, alpha, angle and the attention flag are
 * read only inside enable, so a change to a live button takes effect after disable and enable.
 * handleTouch remembers the pressing finger; only that finger's release, or lockControl, reaches
 * released.
 */
using UnityEngine;

/// <summary>
/// The on-screen attack button of a ControllerGroup: a 2D UI entity whose press shoots and whose
/// release ends the shot. The setters only store values; enable builds the entity from them.
/// </summary>
public class ControllerButton : IEntityLogic
{
	public int entityId { get; set; }
	public FEntityEngine entityEngine { get; set; }

	protected ControllerGroup m_group;
	protected SpriteEngine m_spriteEngine;
	protected int m_spriteId = -1;
	protected T2DSpriteFrame m_frame;

	protected Vector3 m_position;
	protected float m_scale = 1;
	protected float m_alpha = 1;
	protected float m_angle;

	protected bool m_locked;
	protected bool m_attention;
	/// <summary>
	/// -1 while no finger holds the button. A later press replaces the finger, so only the latest
	/// finger's lift ends the shot.
	/// </summary>
	protected int m_fingerId = -1;

	public ControllerButton(ControllerGroup _group) : this(_group, T2DSpriteFrames.AttackButton)
	{
	}

	/// <summary>
	/// Lets a subclass pick its frame; ControllerJoystick passes its stick frame.
	/// </summary>
	protected ControllerButton(ControllerGroup _group, int _frameId)
	{
		m_group = _group;
		entityId = -1;
		m_frame = T2DSpriteFrames.getFrame(_frameId);
	}

	public void setPosition(Vector3 _position)
	{
		m_position = _position;
	}

	public void setScale(float _scale)
	{
		m_scale = _scale;
	}

	public void setAlpha(float _alpha)
	{
		m_alpha = _alpha;
	}

	public void setAngle(float _angle)
	{
		m_angle = _angle;
	}

	public void enable()
	{
		if (entityId != -1)
			return;

		entityEngine = T2D.entityEngine;
		m_spriteEngine = T2D.spriteEngine;

		entityId = entityEngine.addEntity();
		entityEngine.initEntityLogic(entityId, this);
		m_spriteId = entityEngine.createEntitySprite(entityId, m_spriteEngine, Vector3.zero, m_frame);
		m_spriteEngine.setSpriteOrder(m_spriteId, 1000, false);
		entityEngine.addEntitySprite(entityId, m_spriteId, m_spriteEngine);

		entityEngine.setEntityPosition(entityId, m_position);
		entityEngine.setEntityRotation(entityId, new Vector3(0, 0, m_angle));
		entityEngine.setEntityColor(entityId, new Color(1, 1, 1, m_alpha), false);
		// An attention flag set before enable shows the enlarged size at once, with no tween.
		entityEngine.setEntityVisualScale(entityId, m_attention ? m_scale * 1.25f : m_scale);
		entityEngine.setEntityPhysicalScale(entityId, m_scale);
		// The radius is half the frame width times the physical scale, so attention's 1.25 visual
		// enlargement leaves the touch area unchanged.
		entityEngine.setEntityTouchCircle(entityId, m_frame.width * 0.5f, true);
	}

	public void disable()
	{
		// The finger is dropped without calling released, so the group gets no shootReleased from
		// here.
		m_fingerId = -1;
		if (entityId == -1)
			return;

		entityEngine.removeEntityTweens(entityId);
		entityEngine.removeEntity(entityId);
		// removeEntity leaves anchored sprites in their engine, so the sprite is removed here.
		m_spriteEngine.removeSprite(m_spriteId);
		entityId = -1;
		m_spriteId = -1;
	}

	public void lockControl()
	{
		// A finger already down is let go at once, so a running shot ends. Presses are then
		// ignored until unlockControl.
		m_locked = true;
		if (m_fingerId != -1)
		{
			m_fingerId = -1;
			released();
		}
	}

	public void unlockControl()
	{
		m_locked = false;
	}

	/// <summary>
	/// Shows the button enlarged until stopAttention or the player's first press.
	/// </summary>
	public void startAttention()
	{
		m_attention = true;
		if (entityId != -1)
			entityEngine.addEntityTween(entityId, TweenProperty.scale, TweenStyle.out_elastic, Vector3.one * m_scale, Vector3.one * m_scale * 1.25f, 0.5f, 0);
	}

	public void stopAttention()
	{
		if (!m_attention)
			return;

		m_attention = false;
		if (entityId != -1)
			entityEngine.addEntityTween(entityId, TweenProperty.scale, TweenStyle.out_quad, Vector3.one * m_scale * 1.25f, Vector3.one * m_scale, 0.25f, 0);
	}

	public virtual void handleTouch(TouchEventType _type, bool _startedInside, int _touchId)
	{
		if (_type == TouchEventType.press)
		{
			if (m_locked)
				return;

			m_fingerId = _touchId;
			stopAttention();
			pressed();
		}
		else if (_touchId == m_fingerId && (_type == TouchEventType.release || _type == TouchEventType.releaseOutside))
		{
			m_fingerId = -1;
			released();
		}
	}

	protected virtual void pressed()
	{
		m_group.shootPressed();
	}

	protected virtual void released()
	{
		m_group.shootReleased();
	}
}
