/*
 * Static layout values for controller groups, computed once when the class is first used from the
 * screen size and Lantalin's inverse scale factor at that moment. Each table holds three
 * placements: bottom centre at angle 0, left edge at -90 and right edge at 90. Move and attack
 * offsets sit in the group's rotated frame, 150 units in from each half-width edge on iPad; the
 * iPhone values shift these inward and up.
 */
using UnityEngine;

internal static class PlayingStateUILayout
{
	//
	// Layout stuff for the iPad
	//
	public static EntityTransform[] ControllerGroupTransformsIpad = new EntityTransform[3] 
	{ 
		new EntityTransform(0, 					-Screen.height * .5f * Lantalin.screenInverseScaleFactor,	0 , 0.9f),
		new EntityTransform(-Screen.width * .5f * Lantalin.screenInverseScaleFactor,   0, 					-90, 0.75f),
		new EntityTransform(Screen.width * .5f 	* Lantalin.screenInverseScaleFactor,	0, 					90 , 0.75f),
	};
	
	/// <summary>
	/// With Screen.width 1024 and an inverse factor of 1, x is -512 + 150 = -362.
	/// </summary>
	public static Vector3 controllerMovePositionSingleIpad = 
		new Vector3(-Screen.width * .5f * Lantalin.screenInverseScaleFactor + 150, 150, 0);
	public static Vector3 controllerAttackPositionSingleIpad = 
		new Vector3( Screen.width * .5f * Lantalin.screenInverseScaleFactor - 150,150, 0);
	
	public static Vector3 controllerMovePositionDualIpad = 
		new Vector3(-Screen.height * .5f * Lantalin.screenInverseScaleFactor + 140, 120, 0);
	public static Vector3 controllerAttackPositionDualIpad = 
		new Vector3( Screen.height * .5f * Lantalin.screenInverseScaleFactor - 140,120, 0);
	
	//
	// Layout stuff for the iPhone
	//
	public static EntityTransform[] ControllerGroupTransformsIphone = new EntityTransform[3] 
	{ 
		new EntityTransform(0, 					-Screen.height * .5f * Lantalin.screenInverseScaleFactor, 0 , 1),
		new EntityTransform(-Screen.width * .5f * Lantalin.screenInverseScaleFactor, 0, 				   -90, 1),
		new EntityTransform(Screen.width * .5f 	* Lantalin.screenInverseScaleFactor, 0, 					90 , 1),
	};

	public static Vector3 controllerMovePositionSingleIphone = 
		controllerMovePositionSingleIpad + new Vector3(30,40,0);
	public static Vector3 controllerAttackPositionSingleIphone = 
		controllerAttackPositionSingleIpad + new Vector3(-30, 40, 0);
	
	public static Vector3 controllerMovePositionDualIphone = 
		controllerMovePositionDualIpad + new Vector3(15,10,0);
	public static Vector3 controllerAttackPositionDualIphone = 
		controllerAttackPositionDualIpad + new Vector3(-15, 10, 0);
}
