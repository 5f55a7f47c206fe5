/*
 * Defines only the camera name constant ScreenEffectCamera and an empty constructor.
 */
using UnityEngine;

public class PurkkaEfektiModule : AbstractModule {

	public const string SCREEN_EFFECT_CAMERA_NAME = "ScreenEffectCamera";
	
	public PurkkaEfektiModule() : base() {
		

	}

	


}
