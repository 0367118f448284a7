using System;
using UnityEngine;

// Does Unity's part of starting the game and no more: the game scene holds one object with the GameManager script;
// the engine stand-in then runs frames, and what the game logs is printed.
//   dotnet run --project host [--virtual-server] [frames]
// --virtual-server plays against the in-process VirtualServer (Config.useVirtualServer) instead of the network.
public static class Program
{
	public static int Main(string[] args)
	{
		int frames = 600;
		foreach (string arg in args)
		{
			if (arg == "--virtual-server")
				Config.useVirtualServer = true;
			else
				frames = int.Parse(arg);
		}
		CreateScene();
		EngineLoop.RunFrames(frames);
		View view = ViewManager.Inst == null ? null : ViewManager.Inst.CurrentView;
		Console.WriteLine("Current view: " + (view == null ? "none" : view.GetType().Name));
		return 0;
	}

	/// <summary>
	/// The game scene's objects: the NGUI "UI Root" (UIRoot and ViewManager, with its UICamera child), the Main Camera, the module
	/// manager's touch input module and the GameManager object, which starts the game.
	/// </summary>
	public static GameManager CreateScene()
	{
		BattleScenes.Register();
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		GameObject camera = new GameObject("Camera");
		camera.transform.parent = uiRoot.transform;
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		uiRoot.AddComponent<ViewManager>();
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		// Kept across the empty scene ViewManager loads between views, as the UI Root is; FrontView.Open reads Camera.main.
		UnityEngine.Object.DontDestroyOnLoad(mainCamera);
		// What the logo scene, which the host does not run, leaves kept for the game: the tracking SDK's object.
		GameObject tracking = new GameObject("TrackingSdkManager");
		tracking.AddComponent<TrackingSdkManager>();
		UnityEngine.Object.DontDestroyOnLoad(tracking);
		// The module manager's root, with the touch input module and its FingerGestures components, which
		// TeldatiaModuleManager.AddModule adopts by name and FingerGesturesModule.Start looks up on its own object.
		GameObject fingerGestures = new GameObject("FingerGesturesModule");
		fingerGestures.transform.parent = new GameObject("TeldatiaModuleManager").transform;
		fingerGestures.AddComponent<FingerGesturesModule>();
		fingerGestures.AddComponent<FingerGestures>();
		fingerGestures.AddComponent<ScreenRaycaster>().Cameras[0] = mainCamera.GetComponent<Camera>();
		fingerGestures.AddComponent<TapRecognizer>().RequiredTaps = 1;
		fingerGestures.AddComponent<TapRecognizer>().RequiredTaps = 2;
		fingerGestures.AddComponent<FingerMotionDetector>();
		fingerGestures.AddComponent<FingerDownDetector>();
		fingerGestures.AddComponent<FingerUpDetector>();
		fingerGestures.AddComponent<PinchRecognizer>();
		fingerGestures.AddComponent<SwipeRecognizer>();
		fingerGestures.AddComponent<LongPressRecognizer>();
		fingerGestures.AddComponent<PointCloudRegognizer>();
		return new GameObject("GameManager").AddComponent<GameManager>();
	}
}
