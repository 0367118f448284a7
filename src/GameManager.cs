using System.Collections;
using UnityEngine;
using System;

public class GameManager : MonoBehaviour
{	
	/// <summary>
	/// The order matters: the modules in the first group are started one by one, each after the
	/// ones before it.
	/// </summary>
	public static Type[] moduleTypes = new Type[]
	{
		// Dependent: 
		typeof(TeldatiaEventModule), typeof(TimeModule), typeof(PlayerPrefsModule), typeof(NetworkModule), typeof(AssetModule), typeof(DataModule), typeof(GUIModule), typeof(SaveModule),
		// Independent:
		typeof(FingerGesturesModule), typeof(AudioModule), typeof(EtceteraModule), typeof(MarqueeModule),typeof(CounterModule),typeof(ApRecoverModule),
        typeof(IapSdkModule),typeof(ChatroomModule)
	};

	IEnumerator Start ()
	{
		// Dont destroy game manager.
        Global.DontDestroyOnLoad(gameObject);

        TeldatiaThread.Initialize();

		// Initialize module manager.
		TeldatiaModuleManager.Initialize();
		
		// Add all modules.
		foreach(Type type in moduleTypes)
		{
			// Cannot call "yield return" in a try catch statement....
			TeldatiaModule module = TeldatiaModuleManager.AddModule(type);
			// Each module finishes its own setup before the next one is added, so later modules
			// can use earlier ones.
			yield return StartCoroutine(module.Initialize());
		}

        // Add loading animation.
        yield return StartCoroutine(LoadingAnimation.Initialize());

        // Add tutorial manager.
        yield return StartCoroutine(TutorialManager.Initialize());
		
		// Start game.
        DataLoadingPane.Inst.Destroy();
		// Opens login only after every module, the loading animation and the tutorial are ready.
		TeldatiaModuleManager.guiModule.ChangeViewToLoginFromGameManager();
	}
}
