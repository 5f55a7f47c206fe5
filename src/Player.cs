/*
 * Per-player record that spawns the character prefab at the latest room's powerup spawner and
 * builds that player's controllers. createController picks a layout slot and creates a
 * ControllerGroup. Only when a character already exists does it bind the two and add a keyboard
 * controller on non-mobile platforms. destroyController and destroyCharacter undo these steps.
 */
using UnityEngine;

public class Player
{
	public bool plays;
	public EntityTransform controllerTransform = PlayingStateUILayout.ControllerGroupTransformsIpad[0];
	public ControllerGroup controllerGroup;
	public GameObject keyboardController;
	public GameObject character;
	
	/// <summary>
	/// Stays -1 until assigned; both the layout slot and the character's name depend on it.
	/// </summary>
	public int playerIndex = -1;
	
	public void createCharacter()
	{
		plays = true;
		Transform spawnpoint;
		
		Room current = Room.getLatestRoom();
		PowerupSpawner powers = current.gameObject.GetComponentInChildren<PowerupSpawner>();
		
		spawnpoint = powers.transform;
		
		GameObject p = (GameObject)Resources.Load("Characters/PlayerCharacter");
		
		character = (GameObject)GameObject.Instantiate( p , spawnpoint.position, Quaternion.LookRotation(Vector3.left) );
		character.name = "Character"+playerIndex;
	}
	
	public void destroyCharacter()
	{
		if(character == null)
			return;
		
		GameObject.Destroy(character);
		character = null;
	}
	
	public void createController()
	{
		if(controllerGroup != null)
			return;
		
		EntityTransform t;
		
		// A scale factor below 1 selects the iPhone table. The slot is playerIndex + playerCount -
		// 1, so one player at index 0 uses slot 0; each table holds three slots.
		if(Lantalin.screenScaleFactor < 1){
			t = PlayingStateUILayout.ControllerGroupTransformsIphone[playerIndex + GameModule.instance.playerCount - 1];
		}else{
			t = PlayingStateUILayout.ControllerGroupTransformsIpad[playerIndex + GameModule.instance.playerCount - 1];
		}
		
		controllerGroup = new ControllerGroup(t,true);
		Vector3 movementPosition;
		Vector3 attackPosition;
		
		{
			movementPosition = PlayingStateUILayout.controllerMovePositionSingleIpad;
			attackPosition = PlayingStateUILayout.controllerAttackPositionSingleIpad;
		}
		
		controllerGroup.setRelativePositions(movementPosition, attackPosition);
		
		// The character must be created first; otherwise the group stays unbound and no keyboard
		// controller is made.
		if(controllerGroup == null || character == null)
			return;
		
		controllerGroup.character = character.GetComponent<PlayerCharacter>();
		character.SendMessage("setController",controllerGroup,SendMessageOptions.DontRequireReceiver);
		
		createKeyboardController();
	}
	
	public void createKeyboardController(){
		if(Application.platform != RuntimePlatform.IPhonePlayer
			&& Application.platform != RuntimePlatform.Android){
			keyboardController = new GameObject("Keyboard Controller ("+(playerIndex+1)+"p)");
			ControllerKeyboard cKey = keyboardController.AddComponent<ControllerKeyboard>();
			cKey.m_controller = controllerGroup;
			cKey.m_joystickId = playerIndex;
		}
	}
	
	public void destroyController()
	{
		if(controllerGroup == null)
			return;
		
		controllerGroup.disableController();
		controllerGroup = null;
		
		if(keyboardController != null)
			GameObject.Destroy(keyboardController);
	}
	
	public void activateHealth()
	{
		if(character == null)
			return;
		
		// Broadcasts setInvulrable to the character and all its children; activating health sends
		// false, and deactivating sends true.
		character.BroadcastMessage("setInvulrable", false, SendMessageOptions.DontRequireReceiver);
	}
	
	public void deactivateHealth()
	{
		if(character == null)
			return;
		
		character.BroadcastMessage("setInvulrable", true, SendMessageOptions.DontRequireReceiver);
	}
}
