using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game for the job tests, started as the host starts it and logged in against the in-process VirtualServer
/// as LoginView.PlayGameRoutine logs in: GameManager adds and initialises every module and opens the login view,
/// whose data module creates the services, and LoginService connects and waits for the login's init packets.
/// </summary>
public class GameSession
{
	public bool LoggedIn { get; private set; }

	public GameSession()
	{
		Config.useVirtualServer = true;
		EngineLoop.Reset();
		// A fresh install: what the game and its server keep in PlayerPrefs (on disk beside the tests) is gone.
		PlayerPrefs.DeleteAll();
		Program.CreateScene();
		// The login view's Initialize has the data module create the services.
		EngineLoop.RunUntil(() => ViewManager.Inst != null && ViewManager.Inst.CurrentView is LoginView, 3000);
		// Then LoginView's own follow-up of a login, OnConnectFinish.
		LoginView loginView = (LoginView)ViewManager.Inst.CurrentView;
		System.Reflection.MethodInfo onConnectFinish = typeof(LoginView).GetMethod("OnConnectFinish", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		TeldatiaModuleManager.dataModule.loginService.Connect(() =>
		{
			LoggedIn = true;
			loginView.StartCoroutine((System.Collections.IEnumerator)onConnectFinish.Invoke(loginView, null));
		});
		EngineLoop.RunUntil(() => LoggedIn, 3000);
		EngineLoop.RunFrames(30);
	}

	/// <summary>
	/// Puts items in the bag as the server grants them: on the stack of the item, or on a stack of its own (the bag's
	/// AddItem(itemId, amount) gives a new item the pack id -1, which a second new item would then share).
	/// </summary>
	public static void Give(long itemId, int amount)
	{
		IBagService bag = TeldatiaModuleManager.dataModule.bagService;
		Packet.Pack held = bag.FindByItemId(itemId);
		bag.AddItem(new Packet.Pack { id = held.id != -1 ? held.id : bag.GetCurrentMaxIdx() + 1, itemId = itemId, amount = amount }, false);
	}

	/// <summary>A window or controller of the game on a blank placeholder of its prefab, as AssetModule gives it.</summary>
	public static T Placeholder<T>() where T : Component
	{
		return UnityEngine.Placeholder.Create(typeof(T).Name).GetComponent<T>();
	}

	/// <summary>The player's tap on a button of a window (its child named as the window's field), once the window has started.</summary>
	public static void Tap(Component window, string button)
	{
		EngineLoop.RunFrame();
		EventDelegate.Execute(window.GetComponentsInChildren<UIButton>(true).Single(x => x.name == button).onClick);
	}

	/// <summary>Runs frames until the condition holds; false when it never did.</summary>
	public bool RunUntil(System.Func<bool> condition, int maxFrames = 600)
	{
		return EngineLoop.RunUntil(condition, maxFrames);
	}

	/// <summary>Sends a request whose reply hands a code to the callback, and runs frames until it came.</summary>
	public int Call(System.Action<System.Action<int>> send)
	{
		int? code = null;
		send(c => code = c);
		Xunit.Assert.True(RunUntil(() => code != null));
		return code.Value;
	}
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameSession>
{
}

/// <summary>A game of its own for the jobs whose battle leaves the game scene behind.</summary>
[CollectionDefinition("Battle")]
public class BattleCollection : ICollectionFixture<GameSession>
{
}
