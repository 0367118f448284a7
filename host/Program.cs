using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// Does Unity's part of starting the game and no more: it starts the game's web hosts' stand-in (stubs/WebServices),
// registers the scenes' builder (Scenes), loads the build's first scene, the splash, runs the engine stand-in's frames
// and prints what the game logs, then the scene and the view it ends on.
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
		Start();
		EngineLoop.RunFrames(frames);
		View view = ViewManager.Inst == null ? null : ViewManager.Inst.CurrentView;
		Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
		Console.WriteLine("Current view: " + (view == null ? "none" : view.GetType().Name));
		return 0;
	}

	/// <summary>Starts the web hosts' stand-in, points the debug log's sender at this machine, and starts the first scene, the splash (it loads at the next frame).</summary>
	public static void Start()
	{
		WebServices.Start();
		Environment.SetEnvironmentVariable("DEBUG_LOG_HOST", "127.0.0.1");
		Scenes.Register();
		SceneManager.LoadScene(0);
	}

	/// <summary>
	/// The game scene's objects: the NGUI "UI Root" (UIRoot and ViewManager, with its UICamera child), the Main Camera, CameraBack, the module
	/// manager's touch input module and the GameManager object, which starts the game.
	/// </summary>
	public static GameManager CreateScene()
	{
		GameObject uiRoot = Scenes.UiRoot();
		uiRoot.AddComponent<ViewManager>();
		// Kept across the empty scene ViewManager loads between views, as the UI Root is (once: a logout comes back
		// here): the Main Camera, which FrontView.Open reads; the camera behind the views, which LoginView's Live2D
		// character and the views' 3D models are shown with; the root AlbumView puts the album's 3D map under.
		if (Camera.main == null)
		{
			GameObject mainCamera = new GameObject("Main Camera");
			mainCamera.tag = "MainCamera";
			mainCamera.AddComponent<Camera>();
			UnityEngine.Object.DontDestroyOnLoad(mainCamera);
			GameObject cameraBack = new GameObject("CameraBack");
			cameraBack.AddComponent<Camera>();
			cameraBack.AddComponent<CameraBack>();
			UnityEngine.Object.DontDestroyOnLoad(cameraBack);
			UnityEngine.Object.DontDestroyOnLoad(new GameObject("3DRoot"));
		}
		// The module manager's root, with the touch input module and its FingerGestures components, which
		// TeldatiaModuleManager.AddModule adopts by name and FingerGesturesModule.Start looks up on its own object.
		GameObject fingerGestures = new GameObject("FingerGesturesModule");
		fingerGestures.transform.parent = new GameObject("TeldatiaModuleManager").transform;
		fingerGestures.AddComponent<FingerGesturesModule>();
		fingerGestures.AddComponent<FingerGestures>();
		fingerGestures.AddComponent<ScreenRaycaster>().Cameras[0] = Camera.main;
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
