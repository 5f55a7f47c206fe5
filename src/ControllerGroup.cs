/*
 * Turns on-screen joystick and button input into PlayerCharacter calls and lays those controls out
 * around a placement taken from an EntityTransform. The constructor enables the group at once.
 * That reads the placement and, when the UI is shown, builds a left joystick and a right button,
 * which setRelativePositions then places. The character must be set before input arrives, because
 * joystickMoved and shootPressed call it without a null check.
 */
using UnityEngine;

public class ControllerGroup
{
	protected	PlayerMovement m_movingComponent;
	protected	PlayerCharacter m_character;
	protected	bool		m_enabled;

	protected	EntityTransform 	m_transform;
	protected	float 				m_angle;
	protected	Quaternion			m_rotation;

	public		Vector2 			lastJoystickDirection = Vector2.zero;
	protected	Vector3				m_controllerPosition;

	protected 	ControllerJoystick	m_joystickLeft;
	protected	ControllerButton	m_joystickRight;

	protected	float				m_scale = 1;
	protected 	float 				m_alpha = 1;

	protected	Vector3				m_joystickPositionLeft  = Vector3.zero;
	protected 	Vector3 			m_joystickPositionRight = Vector3.zero;
	protected	Vector2				m_lastJoystickPosition 	= Vector2.zero;

	private bool showUI = true;
	public ControllerGroup(EntityTransform _transform, bool _showUI)
	{
		m_transform = _transform;
		showUI = _showUI;
		enableController();
	}

	public PlayerMovement movingComponent
	{
		get{ return m_movingComponent; }
		set{
			m_movingComponent = value;
		}
	}

	public PlayerCharacter character
	{
		get{ return m_character; }
		set{
			m_character = value;
		}
	}

	protected void initialize()
	{
		m_scale = m_transform.scale;

		m_controllerPosition = new Vector3(m_transform.x, m_transform.y, m_transform.z);
		m_angle = m_transform.angle;
		m_rotation		 = Quaternion.AngleAxis(m_angle, Vector3.forward);

        // Without UI no controls exist, so the lock, unlock and attention methods below need
        // showUI to be true, since they use the controls without a null check.
        if (showUI) {
            m_joystickLeft  = new ControllerJoystick(this);
            m_joystickLeft.m_isDigital = false;
            m_joystickRight = new ControllerButton(this);
        }
	}

	public void setRelativePositions(Vector3 _joystickPositionLeft, Vector3 _joystickPositionRight)
	{
		m_joystickPositionLeft = _joystickPositionLeft;
		m_joystickPositionRight= _joystickPositionRight;
		
		setIntoRightPlace();
	}

	private void setIntoRightPlace()
	{	
		if(m_joystickLeft != null)
		{
			// Offsets are in the group's own frame: they are rotated about Z by m_angle, then
			// added to the group position. With angle -90, an offset of (150, 150, 0) becomes
			// (150, -150, 0).
			Vector3 newPositionJoystickLeft = m_controllerPosition + m_rotation * m_joystickPositionLeft;
			m_joystickLeft.setPosition(newPositionJoystickLeft);
			m_joystickLeft.setScale(m_scale);
			m_joystickLeft.setAlpha(m_alpha);
			m_joystickLeft.setAngle(m_angle);
			m_joystickLeft.disable();  m_joystickLeft.enable();
		}
		if(m_joystickRight != null)
		{
			Vector3 newPositionJoystickRight = m_controllerPosition + m_rotation * m_joystickPositionRight;
			m_joystickRight.setPosition(newPositionJoystickRight);
			m_joystickRight.setScale(m_scale);
			m_joystickRight.setAlpha(m_alpha);
			m_joystickRight.setAngle(m_angle);

			m_joystickRight.disable(); m_joystickRight.enable();
		}
	}

	public void shootPressed(){
		m_character.Attack();
	}

	public void shootReleased(){
		
	}

	public void joystickMoved(Vector2 _direction){
		joystickMoved(_direction,true,true);
		}

	public void joystickMoved(Vector2 _direction, bool move, bool rotate)
	{
		
		lastJoystickDirection = _direction;
		m_lastJoystickPosition = _direction;
		// Input is scaled by 4 and then clamped to unit length. (0.1, 0.2) becomes (0.4, 0.8) and
		// is kept, while (0.3, 0.4) becomes (1.2, 1.6) and normalizes to (0.6, 0.8).
		m_lastJoystickPosition *= 4;
		if(m_lastJoystickPosition.sqrMagnitude > 1)
			m_lastJoystickPosition.Normalize();
		
		// The facing is a yaw about Y taken from Atan2 of minus y and x, so stick up (0, 1) gives
		// -90 degrees; movement maps stick y onto world z.
		if(rotate)
			m_character.Look(new Vector3(0, Mathf.Atan2(-1 * m_lastJoystickPosition.y, m_lastJoystickPosition.x) * Mathf.Rad2Deg, 0));
		if( move){
			m_character.Move(new Vector3(m_lastJoystickPosition.x, 0, m_lastJoystickPosition.y));
		}
	}

	public void joystickReleased()
	{
		if (m_character != null)
        {
            m_character.Stop();
        }
		m_lastJoystickPosition = Vector2.zero;
	}

	public void disableController()
	{
		shootReleased();
		joystickReleased();
		m_enabled = false;
		if(m_joystickLeft != null)
			m_joystickLeft.disable();
		if(m_joystickRight != null)
			m_joystickRight.disable();
	}

	public void enableController()
	{
		// This guard makes initialize run once per enabled spell; each enable after a disable
		// creates new control objects when the UI is shown.
		if(m_enabled)
			return;

		m_enabled = true;
		initialize();
		setIntoRightPlace();
	}

	public void lockMovement()
	{
		m_joystickLeft.lockControl();
	}
	
	public void unlockMovement()
	{
		m_joystickLeft.unlockControl();
	}

	public void lockAttack()
	{
		m_joystickRight.lockControl();
	}

	public void unlockAttack()
	{
		m_joystickRight.unlockControl();
	}

	public void attentionMove()
	{
		m_joystickLeft.startAttention();
	}

	public void attentionAttack()
	{
		m_joystickRight.startAttention();
	}
	
	public void hideAttack(){
		
			m_joystickRight.stopAttention();
			
	
	}
}
