using UnityEngine;

/// <summary>
/// The engine's part of the start: the scene roots that the game finds by name, as the scene
/// file would hold them, and the object that carries Lantalin.
/// </summary>
public static class GameScene
{
	public static void build()
	{
		EngineLoop.setScreen(960, 640);

		GameObject uiCamera = new GameObject("UI Camera");
		uiCamera.tag = "MainCamera";
		uiCamera.transform.position = new Vector3(0f, 0f, -100f);
		Camera ui = uiCamera.AddComponent<Camera>();
		ui.orthographic = true;

		GameObject camera3D = new GameObject("Main Camera 3D");
		camera3D.transform.position = new Vector3(0f, 0.75f, 0f);
		Camera ui3D = camera3D.AddComponent<Camera>();
		ui3D.cullingMask = 1 << 9;
		// The shop switches this camera to orthographic.
		ui3D.orthographicSize = 0.75f;

		GameObject gameCamera = new GameObject("GameCamera");
		gameCamera.AddComponent<Camera>();

		GameObject game = new GameObject("Game");
		GameObject menuPoint = new GameObject("cameraPointMenu");
		menuPoint.transform.position = new Vector3(0f, 12f, -30f);
		menuPoint.transform.rotation = Quaternion.Euler(20f, 0f, 0f);
		GameObject playerPoint = new GameObject("cameraPointPlayer");
		// Behind the player along the 45 degree yaw that PlayerMovement turns the controls by.
		playerPoint.transform.position = new Vector3(-10f, 18f, -10f);
		playerPoint.transform.rotation = Quaternion.Euler(50f, 45f, 0f);
		menuPoint.transform.parent = game.transform;
		playerPoint.transform.parent = game.transform;
		GameCamera cameraController = game.AddComponent<GameCamera>();
		cameraController.cameraPointMenu = menuPoint.transform;
		cameraController.cameraPointPlayer = playerPoint.transform;

		new GameObject("-SpawningPoint");

		new GameObject("Lantalin").AddComponent<Lantalin>();
	}
}
