/*
 * Sets up screen scaling, the T2D and T3D helpers, cameras and rotation in Awake, then attaches a
 * fixed list of AbstractModule components that it drives as a state machine over LantalinState.
 * changeStateTo dispatches the exit event for the old state at once, stores the new state, and
 * dispatches its enter event after half a second; the first Update enters the initial Splash
 * state. dispatchEvent is static and sends each PEventObject to the modules in the order they were
 * added, reaching them through instance, so Awake must have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lantalin : MonoBehaviour {
	
	public static Lantalin instance { get; private set; }
	
	
	List<AbstractModule> modules;
	
	public static GameObject gameObjectInstance { get; private set; }
	public LantalinState state { get; private set; }
	
	/// <summary>
	/// These initializers read Screen when the class loads, and Awake computes them again. The
	/// factor is the longer screen side over 1024 pixels, so a 2048 pixel wide screen gives 2.
	/// </summary>
	static public float screenScaleFactor = Mathf.Max(Screen.width, Screen.height) / 1024.0f;
	static public float screenInverseScaleFactor = 1 / screenScaleFactor;
	static public float uiHeight = Screen.height;
	static public float uiWidth = Screen.width;
	static public float pixelWorldWidth;
	static public float worldWidth2D;
	/// <summary>
	/// Stays 1 unless Awake finds a screen wider than 1.6:1, and then corrects screenScaleFactor
	/// for the 960x640 layout.
	/// </summary>
	static float aspectFixIphone5 = 1f;
	
	#region Lifecycle	
	bool started;
	
	public static Camera uiCamera;
	private static Camera ui3DCamera;

	public static bool iCloudLoaded = false;
	
	public void Awake() {
		// When the stored value reads 0 it is written as 1, so later reads of WeaponUnlockLevels
		// get at least 1.
		if (SaveManager.loadValueInt("WeaponUnlockLevels") == 0) {
			SaveManager.saveValue("WeaponUnlockLevels", 1);
		}

		gameObject.AddComponent<ConstantTime>();
		gameObject.AddComponent<SloMoDebugKey>();
		
		Shader.WarmupAllShaders();

		uiWidth = Screen.width;
		uiHeight = Screen.height;

		EtceteraBinding.setBadgeCount(0);

		// For a 1136x640 screen the ratio is 1.775, so the layout becomes 960x640. The measured
		// half height is 320*1024/1136 = 288.45 and the predicted one is 320*1024/960 = 341.33,
		// giving 0.845. screenScaleFactor then becomes 1136/1024*0.845 = 0.9375, the value a 960
		// pixel screen would give.
		if (uiWidth / uiHeight > 1.6) {
			uiHeight = 640;
			uiWidth = 960;
			
			float accurateHalfHeightMeasurement = Screen.height * 0.5f * (1/ ( Mathf.Max(Screen.width, Screen.height) / 1024.0f ) );
			float predictedMeasurement = uiHeight * 0.5f * (1/ ( Mathf.Max(uiWidth, uiHeight) / 1024.0f ) );
			
			aspectFixIphone5 = accurateHalfHeightMeasurement / predictedMeasurement;
		}
		
		screenScaleFactor = Mathf.Max(Screen.width, Screen.height) / 1024.0f;
			
		screenScaleFactor *= aspectFixIphone5;
		screenInverseScaleFactor = 1 / screenScaleFactor;

		// The enter event for Splash is not dispatched here; the first Update does it, after every
		// module has been added.
		state = LantalinState.Splash;

		// dispatchEvent and the static conversion helpers depend on these statics, so nothing may
		// use them before this Awake.
		instance = this;
		gameObjectInstance = gameObject;
		Application.targetFrameRate = -1;
		
		T2D.setEntityEngine(500, Camera.main, 8);
		T2D.setSpriteEngine("UI/ButtonAtlasMaterial", Camera.main, 8, 300, 2048, 2048);
		T2D.setFontEngine("Font", 500, Camera.main, 8);
		T2D.setResources("T2D");
		T2DSpriteFrames.setFrames();
		
		// GameObject.Find returns null when no object has this name, and the .camera access then
		// throws.
		Camera cam = GameObject.Find("Main Camera 3D").camera;
		
		// uiCamera renders the 2D layer and ui3DCamera the 3D scene; T2DtoT3DPoint and
		// ConvertT3DtoT2DPoint convert between the two.
		uiCamera = Camera.mainCamera;
		ui3DCamera = cam;
		
		T3D.setCamera(cam);
		T3D.setResources("T3D");
		
		TouchManager3D.uiLayerMask = 1 << 9;
		
		TouchScreenKeyboard.autorotateToLandscapeLeft = false;
		TouchScreenKeyboard.autorotateToLandscapeRight = false;
		TouchScreenKeyboard.autorotateToPortrait = false;
		TouchScreenKeyboard.autorotateToPortraitUpsideDown = false;
		
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		
		// Modules are added last, so they can use the cameras and engines set up above.
		addModules();
	}
	
	public void Start() {
		
		// Uses the layout size, which is 960x640 on wide screens, so the view fits that layout:
		// 320*1024/960 gives a size of 341.33.
		Camera.mainCamera.orthographicSize = uiHeight * 0.5f * (1/ ( Mathf.Max(uiWidth, uiHeight) / 1024.0f ) );
		Vector3 worldL = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
        Vector3 worldR = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0));
		Vector3 zeroPixel = Camera.mainCamera.ScreenToWorldPoint(new Vector3(0, 0, 1));
		// pixelWorldWidth is the world width of one screen pixel, and worldWidth2D is the world
		// width of the whole viewport.
		pixelWorldWidth = Camera.mainCamera.ScreenToWorldPoint(new Vector3(1, 0, 1)).x - zeroPixel.x;
        worldWidth2D = Vector3.Distance(worldL, worldR);
		
        gameObject.AddComponent<T2DContainer>();	
	}
	
	
	public void Update() {
		T2D.update();
		T3D.update();
		TouchManager2D.update();
		TouchManager3D.update();
		
		// The flag makes the first state start only once, on the first frame after the engines and
		// touch managers have updated.
		if (!started) {
			started = true;
			StartCoroutine(enterCurrentState(0f));
		}
	}
	
	#endregion
	
	#region creation and clean up
	
	void addModules() {
		modules = new List<AbstractModule>();
		
		addModule<GameAnalyticsModule>();
		
		addModule<AudioModule>();
		
		addModule<AvatarAccessoryModule>();
		
		addModule<AvatarDiscModule>();
		
		addModule<AvatarModule>();
		
		addModule<BackgroundModule>();
		
		addModule<CoinModule>();
		
		addModule<EffectTextModule>();
		
		addModule<FanfareModule>();
		
		addModule<GameModule>();
		
		addModule<LeaderboardsModule>();
		
		addModule<NotificationsModule>();
		
		addModule<PauseModule>();
		
		addModule<DailyRewardModule>();
		
		addModule<ScoreModule>();
		
		addModule<ScoreMultiplierModule>();
		
		addModule<GearShopModule>();
		
		addModule<SplashModule>();
		
		addModule<StoreKitGoogleModule>();
		
		addModule<TimerModule>();
		
		addModule<TutorialModule>();
		
		addModule<TuokioMenuModule>();
		
		addModule<ScreenshotModule>();
		
		addModule<TutorialRewardModule>();
		addModule<DoublePointsEffectModule>();
		
		addModule<ChartboostModuleAndroid>();
	 	addModule<SwitchT3DCameraToOrthoOnShopModule>();
	}
	
	/// <summary>
	/// AddComponent attaches the module to this GameObject. The list order sets the order in which
	/// dispatchEvent reaches modules.
	/// </summary>
	private void addModule<T> () where T : AbstractModule {
		
		AbstractModule newModule = gameObject.AddComponent<T>();
		modules.Add(newModule);
	}
	
	/// <summary>
	/// This only stops events reaching the module. The component stays attached.
	/// </summary>
	public void removeModule(AbstractModule _module) {
		modules.Remove(_module);
	}
	
	#endregion
	
	/// <summary>
	/// Projects the point to screen space through the 2D camera, then back into the 3D scene at the
	/// given depth from ui3DCamera.
	/// </summary>
	public static Vector3 T2DtoT3DPoint(Vector3 _T2DCoordinate, float _distanceFromCamera) {
		Vector3 pointScreenCoordinates = uiCamera.WorldToScreenPoint(_T2DCoordinate);
		pointScreenCoordinates.z = _distanceFromCamera;
		
		return ui3DCamera.ScreenToWorldPoint(pointScreenCoordinates);
	}
	
	public static Vector3 ConvertT3DtoT2DPoint(Vector3 _T3DCoordinate) {
        Vector3 pointScreenCoordinates = ui3DCamera.WorldToScreenPoint(_T3DCoordinate);
        pointScreenCoordinates.z = 0;

        return uiCamera.ScreenToWorldPoint(pointScreenCoordinates);
	}

	/// <summary>
	/// The exit event goes out at once, while state still holds the old value. enterCurrentState
	/// reads state when it resumes, not when it was scheduled.
	/// </summary>
	public void changeStateTo(LantalinState _state) {
		
		exitCurrentState();
		
		state = _state;
		
		StartCoroutine(enterCurrentState(0.5f));

	}

	/// <summary>
	/// States without a case here dispatch no exit event.
	/// </summary>
	void exitCurrentState() {
		switch (state) {
			case LantalinState.Splash:
				dispatchEvent(new PEventObject(PEvent.ExitSplash));
				break;
			
			case LantalinState.Menu:
				dispatchEvent(new PEventObject(PEvent.ExitMenu));
				break;
			
			case LantalinState.Shop:
				dispatchEvent(new PEventObject(PEvent.ExitShop));
				break;
			
			case LantalinState.Game:
				dispatchEvent(new PEventObject(PEvent.ExitGame));
				break;
			
		}
	}

	void OnApplicationPause(bool lostFocus) {
		
		if (lostFocus) {
			P31Prefs.synchronize();
		}
	}

	/// <summary>
	/// Prefs are synchronized before every enter event, both after the first Update and after each
	/// change of state.
	/// </summary>
	IEnumerator enterCurrentState(float withDelay) {
		
		yield return new WaitForSeconds(withDelay);
		
		P31Prefs.synchronize();
		
		switch (state) {
			
			case LantalinState.Splash:
				dispatchEvent(new PEventObject(PEvent.EnterSplash));
				break;
			
			case LantalinState.Menu:
				dispatchEvent(new PEventObject(PEvent.EnterMenu));
				break;
			
			case LantalinState.Shop:
				dispatchEvent(new PEventObject(PEvent.EnterShop));
				break;
			
			case LantalinState.Game:
				delayEnterGame();
				break;
		}
	}
		
	void delayEnterGame() {
		dispatchEvent(new PEventObject(PEvent.EnterGame));
	}
	
	
	/// <summary>
	/// Handlers must not call removeModule while this loop runs, since changing a List during
	/// foreach throws InvalidOperationException.
	/// </summary>
	public static void dispatchEvent(PEventObject thisEvent) {
		foreach (AbstractModule eachModule in instance.modules) {
			eachModule.handleEvent(thisEvent);
		}
	}
}
