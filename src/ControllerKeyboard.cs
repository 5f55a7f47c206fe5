/*
 * Turns one player's input into calls on a ControllerGroup each frame. The joystick's fire button
 * and Space both map to shoot press and release, the MoveX and MoveY axes drive joystickMoved, and
 * releasing arrow keys drives joystickReleased. Nothing happens while m_controller is unset.
 */
using UnityEngine;

public class ControllerKeyboard : MonoBehaviour
{
	public ControllerGroup m_controller;
	/// <summary>
	/// Picks the input axes and button by name; an id of 1 reads "Joystick1Fire", "Joystick1MoveX"
	/// and "Joystick1MoveY".
	/// </summary>
	public int m_joystickId;
	
	public bool showUI = true;

	/// <summary>
	/// Checks only the first arrow key released this frame, in the order Up, Left, Down, Right, and
	/// returns true only when none of the other three arrows is still held.
	/// </summary>
	private bool movementKeysHaveBeenReleased()
	{
		if(Input.GetKeyUp(KeyCode.UpArrow))
		{
			if(Input.GetKey(KeyCode.RightArrow)==false && 
				Input.GetKey(KeyCode.LeftArrow)==false &&
				Input.GetKey(KeyCode.DownArrow)==false)
			{
				return true;
			}
		}
		else if(Input.GetKeyUp(KeyCode.LeftArrow))
		{
			if(Input.GetKey(KeyCode.RightArrow)==false && 
				Input.GetKey(KeyCode.UpArrow)==false &&
				Input.GetKey(KeyCode.DownArrow)==false)
			{
				return true;
			}
		}
		else if(Input.GetKeyUp(KeyCode.DownArrow))
		{
			if(Input.GetKey(KeyCode.RightArrow)==false && 
				Input.GetKey(KeyCode.LeftArrow)==false &&
				Input.GetKey(KeyCode.UpArrow)==false)
			{
				return true;
			}
		}
		else if(Input.GetKeyUp(KeyCode.RightArrow))
		{
			if(Input.GetKey(KeyCode.DownArrow)==false && 
				Input.GetKey(KeyCode.LeftArrow)==false &&
				Input.GetKey(KeyCode.UpArrow)==false)
			{
				return true;
			}
		}
		
		return false;
	}
	
    public void Update ()
    {
		if(m_controller==null)
		{
			return;
		}
		

		if( Input.GetButtonDown("Joystick" + m_joystickId + "Fire"))
		{
			m_controller.shootPressed();
		}
		else if( Input.GetButtonUp("Joystick" + m_joystickId + "Fire"))
		{
			m_controller.shootReleased();
		}
	
		Vector2 inputVector = new Vector2(Input.GetAxis("Joystick" + m_joystickId + "MoveX"), Input.GetAxis("Joystick" + m_joystickId + "MoveY"));
		// The tiny threshold treats a resting axis as no input, so a release is only considered
		// while the stick is idle.
		if(inputVector.magnitude > 0.000001f)
		{
			m_controller.joystickMoved(inputVector);
		}
		else if(movementKeysHaveBeenReleased())
		{
			m_controller.joystickReleased();
		}
		
		
		// Any arrow key going up releases the stick here, even if other arrows are still held.
		if(Input.GetKeyUp(KeyCode.UpArrow)
			|| Input.GetKeyUp(KeyCode.DownArrow)
			|| Input.GetKeyUp(KeyCode.RightArrow)
			|| Input.GetKeyUp(KeyCode.LeftArrow))
		{
			m_controller.joystickReleased();
		}
		
		
		if(Input.GetKeyDown(KeyCode.Space))
		{
			m_controller.shootPressed();
		}
		else if(Input.GetKeyUp(KeyCode.Space))
		{
			m_controller.shootReleased();
		}
    }
    

}
