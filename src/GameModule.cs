/*
 * Runs the game session as an event handler: Awake tunes physics and effect limits to the device
 * tier and builds the first room, Start creates the Player list, and handleEvent switches on
 * pause, resume, menu, run start, game over and exit events. Pause, Resume, GameOver and ExitGame
 * raise a static C# event and also send a named message to the scene's GameObjects through
 * doTaskForAllGameObjectsInScene. The pause and tutorial flags are static and read through
 * isGamePaused and isInTutorialMode. The attention and weapon helpers work on players[0] and its
 * character, so they need Start to have run and a character to exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameModule : AbstractModule
{
	private static bool gameIsPaused;
	
	public List<Player> players = new List<Player>(1);
	public int playerCount = 1;
	
	public bool showUI = true;
	
	private static bool inTutorialMode;
	
	public static GameModule instance = null;
	
	public static event Action gamePaused;
	public static event Action gameResumed;
	public static event Action gameEnded;
	public static event Action exitGame;
	
	private GameCamera cameraController;
	
	private BuzzType currentBuzz;
	
	public override void Awake()
	{
		// Low-tier devices step physics every 0.035 s (about 28.6 steps per second) with 3 solver
		// iterations, and others every 0.03 s (about 33.3 per second) with 5. Both tiers cap one
		// frame's delta at 0.07 s.
		if(TheDevice.performanceTier == DevicePerformanceTier.Low){
			Time.fixedDeltaTime = 0.035f;
			Time.maximumDeltaTime = 0.07f;
	
			Physics.solverIterationCount = 3;
			Physics.sleepVelocity = 0.5f;
			Physics.sleepAngularVelocity = 0.5f;
		}else{
			Time.fixedDeltaTime = 0.03f;
			Time.maximumDeltaTime = 0.07f;
	
			Physics.solverIterationCount = 5;
			Physics.sleepVelocity = 0.5f;
			Physics.sleepAngularVelocity = 0.5f;
		}
		

		EffectLibrary effectLibrary = EffectLibrary.Instance;
		
		cameraController = GameObject.Find("Game").GetComponent<GameCamera>();
		
		GameScores.InitScoreListener();
		CoinSpawner.oneTimeInitialization();
		gameObject.AddComponent<RoomText>();
		
		// The instance is set before base.Awake runs and before the first room is built.
		instance = this;		
		
		base.Awake();
		
		gameObject.AddComponent<Frenzy>();
		
		currentBuzz = BuzzType.None;
		
		gameObject.AddComponent<PropBreakPool>();
		
		optimizeEffectPerformance();
		
		Room.loadMaterials();
		Room.shuffleRoomOrder();
		
		// The first room is built once here at load; EnterGame repeats the same shuffle, build,
		// activate and first-wall sequence for each new run.
		Room room = getFirstRoomSetup();
		room.activate();
		room.addFirstWall();
	}
	
	private void optimizeEffectPerformance(){
		// The low tier raises the force a damage point needs from 5 to 175, cuts particle emitters
		// from 10 to 2 and spaces debris sounds at least 0.5 s apart instead of 0.05 s.
		if(TheDevice.performanceTier == DevicePerformanceTier.Low){
				//slow speed
			DamagePoint.minForceValue = 175;
			DamageParticles.setMaxEmitterCount(2);
			PropBreakEffect.setMaximumFragmentsInScene(10);
			PropBreakEffect.setMinimumTimeForDeprisAudio(0.5f);
		}else{
			DamagePoint.minForceValue = 5;
			PropBreakEffect.setMaximumFragmentsInScene(0);
			PropBreakEffect.setMinimumTimeForDeprisAudio(0.05f);
			DamageParticles.setMaxEmitterCount(10);
		}
	}
	
	public void Start()
	{
		// Players exist only after Start, and the handleEvent cases that reach players[0] depend
		// on this list being filled.
		createPlayers();
	}
	
	public override void handleEvent (PEventObject thisEvent)
	{
		switch(thisEvent.m_event){
			
			case PEvent.Pause:
				
				gameIsPaused = true;
				if(gamePaused != null){
					gamePaused();
				}
				// DontRequireReceiver lets objects without an OnPauseGame method receive the
				// message without an error.
				Action<GameObject> pauseTask = delegate(GameObject anyGO) {
					anyGO.SendMessage("OnPauseGame",SendMessageOptions.DontRequireReceiver);
				};
				doTaskForAllGameObjectsInScene(pauseTask);
				
				// Pausing destroys each player's controller and turns off health; Resume creates
				// them again.
				deactivateCharacters();
				
			break;
			
			case PEvent.Resume:
			
				gameIsPaused = false;
				if(gameResumed != null){
					gameResumed();
				}
			
				Action<GameObject> resumeTask = delegate(GameObject anyGO) {
					anyGO.SendMessage("OnResumeGame",SendMessageOptions.DontRequireReceiver);
				};
				doTaskForAllGameObjectsInScene(resumeTask);
				
				activateCharacters();
				
			break;
			
			case PEvent.StartGame:
				gameIsPaused = false;
				inTutorialMode = false;
				
				
			    activateCharacters();

				// Shows the attack and move hints and hooks the character's attackEvent, so the
				// first attack hides them.
				controlAttention();
				
			
				break;
				
			case PEvent.ActivateBuzz:
				
				BuzzPEventObject activatebuzzEventObject = (BuzzPEventObject)thisEvent;
				currentBuzz = activatebuzzEventObject.buzzType;
				
				break;
				
			case PEvent.DeActivateBuzz:
				
				currentBuzz = BuzzType.None;
				
				break;
				
			case PEvent.EnterMenu:
				// Example: a saved RoundCount of 0 gives 1 here, which passes both >= 1 checks and
				// enables powerups and coins.
				int _roundCount = SaveManager.loadValueInt("RoundCount") + 1;
				
					//check if powerup is activated in this level
				bool powerupsEnabled = _roundCount >= 1;
				PowerupSpawner.powerupsEnabled = powerupsEnabled;
				
					//check if coins are activated in this level
				bool coinsEnabled = _roundCount >= 1;
				CoinSpawner.setCoinsAllowed(coinsEnabled);
				break;
			case PEvent.EnterGame:
				
				
				// Diamonds spawn only when no buzz is active, and luck applies only for the Lck
				// buzz.
				PowerupSpawner.diamondsEnabled = (currentBuzz == BuzzType.None);
			
				bool luck = (currentBuzz == BuzzType.Lck);
				Room.luckActive = luck;
				
				Room.shuffleRoomOrder();
				
				Room firstRoom = getFirstRoomSetup();
				firstRoom.activate();
				firstRoom.addFirstWall();
				// resetCharacter rebuilds each character, arms it from the saved WeaponLevels and
				// leaves it without a controller until StartGame or StartTutorial activates it.
				resetCharacter();
				cameraController.OnStartCountDown();
				
				Action<GameObject> startTask = delegate(GameObject anyGO) {
					anyGO.SendMessage("OnEnterIngame",SendMessageOptions.DontRequireReceiver);
				};
				doTaskForAllGameObjectsInScene(startTask);
				
				GameScores.initializeComboTracking();
				
				break;
				
			case PEvent.EnterTutorial:

				cameraController.OnTutorialEnter();
				
				inTutorialMode = true;
				
				break;
				
			case PEvent.GameOver:
				
				// Controllers are removed before gameEnded fires and before the OnGameOver message
				// goes out.
				deactivateCharacters();
				
				if(gameEnded != null){
					gameEnded();
				}
				
				Action<GameObject> gameOverTask = delegate(GameObject anyGO) {
					anyGO.SendMessage("OnGameOver",SendMessageOptions.DontRequireReceiver);
				};
				doTaskForAllGameObjectsInScene(gameOverTask);
				
				
			break;
			
			case PEvent.ExitGame:
				
				Action<GameObject> exitingTask = delegate(GameObject anyGO) {
					anyGO.SendMessage("OnExitIngame",SendMessageOptions.DontRequireReceiver);
				};
				doTaskForAllGameObjectsInScene(exitingTask);
				
				if(exitGame != null){
					exitGame();
				}
					
				// Must run before destroyCharacters, since it reads players[0].character to
				// unsubscribe.
				clearControllerAttention();
				destroyCharacters();
				break;
				
				
			
			case PEvent.StartTutorial:
				
				gameIsPaused = false;
				
				activateCharacters();
				break;
				
			case PEvent.TutorialDone:
				
				gameIsPaused = true;
				deactivateCharacters();
				break;
		}
	}
	
	
	/// <summary>
	/// Hides the attack hint and unsubscribes itself from attackEvent, so the hint goes away on the
	/// first attack after controlAttention and later attacks no longer reach this method.
	/// </summary>
	private void clearControllerAttention(){
		Player p = players[0];
		if (p.controllerGroup != null)
		{
			p.controllerGroup.hideAttack();
		}
		
		PlayerCharacter pc = p.character.GetComponent<PlayerCharacter>();
		pc.attackEvent -= clearControllerAttention;
	}
	
	private void controlAttention(){
		Player p = players[0];
		if (p.controllerGroup != null)
		{
			p.controllerGroup.attentionAttack();
			p.controllerGroup.attentionMove();
		}
		
		PlayerCharacter pc = p.character.GetComponent<PlayerCharacter>();
		// Removing before adding keeps exactly one subscription when StartGame arrives again.
		pc.attackEvent -= clearControllerAttention;
		pc.attackEvent += clearControllerAttention;
	}
	
	private void doTaskForAllGameObjectsInScene(Action<GameObject> _task){
		// Works on a snapshot taken now: FindObjectsOfType returns only active objects, so
		// inactive ones miss the message, and objects a handler creates are not visited.
		UnityEngine.Object[] go = FindObjectsOfType(typeof(GameObject));
		for(int i=go.Length-1;i>-1;i--){
			GameObject tmpGO = (GameObject)go[i];
			_task(tmpGO);
		}
	}
	
	
	
	private void resetCharacter(){
		destroyCharacters();
		createCharacters();
		UpdateWeapon(SaveManager.loadValueInt("WeaponLevels"));
		deactivateCharacters();
	}
	
	private Room getFirstRoomSetup(){
		// Every scene object receives OnPrepareScene before the new room is instantiated.
		Action<GameObject> prepareTask = delegate(GameObject anyGO) {
			anyGO.SendMessage("OnPrepareScene",SendMessageOptions.DontRequireReceiver);
		};
		doTaskForAllGameObjectsInScene(prepareTask);
		
		// A saved RoundCount of 0 gives round 1 and the tutorial room; any other value gives a
		// random leveled room.
		int _roundCount = SaveManager.loadValueInt("RoundCount") + 1;
		GameObject roomPrefab;
		switch(_roundCount){
			case 1:
				roomPrefab = Room.getTutorialRoomPrefab(_roundCount);
			break;
			default:
				roomPrefab = Room.getRandomLeveledRoomPrefab();
			break;
		}
		GameObject room = (GameObject)Instantiate(roomPrefab);
		// The caller must still activate the room and add its first wall.
		return room.GetComponent<Room>();
	}
	
	private void createPlayers(){
		// Clearing first means repeated calls leave exactly playerCount players, indexed from 0
		// upward.
		players.Clear();
		for(int i = 0;i < playerCount;i++){
			players.Add(new Player());
			players[i].playerIndex = i;
		}
	}
	
	private void UpdateWeapon(int _weaponIndex){
		PlayerCharacter pc = players[0].character.GetComponent<PlayerCharacter>();
		// Levels 0 to 5 map to the six weapons in order; any other value, including a negative
		// one, falls back to the bat.
		switch(_weaponIndex){
			case 0:
				pc.SetWeapon(PlayerWeaponSelector.BAT);
				break;
			case 1:
				pc.SetWeapon(PlayerWeaponSelector.GOLF_CLUB);
				break;
			case 2:
				pc.SetWeapon(PlayerWeaponSelector.FIREAXE);
				break;
			case 3:
				pc.SetWeapon(PlayerWeaponSelector.KATANA);
				break;
			case 4:
				pc.SetWeapon(PlayerWeaponSelector.HAMMER);
				break;
			case 5:
				pc.SetWeapon(PlayerWeaponSelector.LIGHTBLADE);
				break;
			default:
				pc.SetWeapon(PlayerWeaponSelector.BAT);
				break;
		}
	}
	
	
	
	
	private void createCharacters(){
		destroyCharacters();
		for(int i = 0;i < players.Count; i++){
			
			players[i].createCharacter();
			
		}
	}
	
	private void destroyCharacters(){
		for(int i = 0;i < players.Count; i++){
			players[i].destroyController();
			players[i].destroyCharacter();
		}
	}
	
	private void activateCharacters(){
		for(int i = 0;i < players.Count; i++){
			// Each player's controller is created here and removed by deactivateCharacters and
			// destroyCharacters.
			players[i].createController();
			players[i].activateHealth();
		}
	}
	
	private void deactivateCharacters(){
		for(int i = 0;i < players.Count; i++){
			players[i].destroyController();
			players[i].deactivateHealth();
		}
	}
	
	public Player getPlayerWithObjectId(int _gameObjectId){
		for(int i = 0;i < players.Count; i++){
			// Players without a character are skipped, the id is compared with the character's
			// GetInstanceID, and null comes back when nothing matches.
			if(players[i].character == null){
				continue;
			}
			if(players[i].character.GetInstanceID() == _gameObjectId){
				return players[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Static, so the value set by the last Pause, Resume, StartGame, StartTutorial or TutorialDone
	/// event holds across instances.
	/// </summary>
	public static bool isGamePaused(){
		return gameIsPaused;
	}
	
	public static bool isInTutorialMode(){
		return inTutorialMode;
	}
}
