using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game for the job tests, started as the host starts it, from the splash, on a fresh install, and played as a new
/// player plays it: the logo scene's language button, the terms' agreement, the guest's button (a new guest at the
/// sign-in stand-in), touch to start (the soft update; its card game's complete button), then LoginView's Play, which logs in against the in-process VirtualServer and
/// opens the first story.
/// </summary>
public class GameSession
{
	public bool LoggedIn { get; private set; }

	public GameSession()
	{
		Config.useVirtualServer = true;
		EngineLoop.Reset();
		// The league battle keeps the network module it first found for the rest of the process (one game a process);
		// a second game of the tests is a new process to it.
		typeof(Assets.Scripts.LeagueBattle.BaseApp).GetField("network", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		// A fresh install: what the game and its server keep in PlayerPrefs (on disk beside the tests) and the soft
		// update's files are gone.
		PlayerPrefs.DeleteAll();
		System.IO.Directory.Delete(SoftUpdateManager.softUpdatesPath, true);
		LoginData.sid = null;
		LoginData.token = null;
		Program.Start();
		OpenLogo();
		Tap(LogoView.Inst, "touchToStartButton");
		// The soft update scene's card game shows its complete button once the update is done.
		EngineLoop.RunUntil(() => SoftUpdateGame.inst != null && SoftUpdateGame.inst.completeButton.activeSelf, 3000);
		EventDelegate.Execute(SoftUpdateGame.inst.completeButton.GetComponent<UIButton>().onClick);
		EngineLoop.RunUntil(() => ViewManager.Inst != null && ViewManager.Inst.CurrentView is LoginView && !string.IsNullOrEmpty(((LoginView)ViewManager.Inst.CurrentView).serverLoginText.text), 3000);
		Tap(ViewManager.Inst.CurrentView, "PlayButton");
		// Till the story has opened (its load ends with OpenHome), as the loading overlay keeps the player's taps till then.
		LoggedIn = EngineLoop.RunUntil(() => ViewManager.Inst.CurrentView is StorySystem story && story.IsCurrentChildView(story), 3000);
	}

	/// <summary>
	/// The logo scene's taps before touch to start: the language (the first start asks for it), the terms' agreement,
	/// and on a first start the guest's button of the sign-in platforms, which signs in a new guest.
	/// </summary>
	public static void OpenLogo()
	{
		EngineLoop.RunUntil(() => LogoView.Inst != null && (LogoLocalization.IsShowing || LogoView.Inst.menderProvision.gameObject.activeSelf), 3000);
		if (LogoLocalization.IsShowing)
		{
			Tap(Object.FindObjectOfType<LogoLocalization>(), "btn0");
			EngineLoop.RunUntil(() => LogoView.Inst != null && LogoView.Inst.menderProvision.gameObject.activeSelf, 3000);
		}
		MenderProvisionPane terms = LogoView.Inst.menderProvision;
		// The terms show their page, unless this install agreed to them already.
		EngineLoop.RunUntil(() => !terms.gameObject.activeSelf || System.Array.Exists(terms.GetComponentsInChildren<UILabel>(), x => !string.IsNullOrEmpty(x.text)), 3000);
		if (terms.gameObject.activeSelf)
		{
			terms.GetComponentInChildren<UIToggle>().value = true;
			Tap(terms, "agreeButton");
		}
		// A first start lists the sign-in platforms: the guest's.
		if (LogoView.Inst.loginPlatform.gameObject.activeSelf && LogoView.Inst.tryLoginButton.activeSelf)
		{
			Tap(LogoView.Inst, "tryLoginButton");
		}
		EngineLoop.RunUntil(() => !WebLoginService.Inst.accounts.IsFirstLogin && LogoView.Inst.touchStartButton.activeSelf, 3000);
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

	/// <summary>
	/// The player's tap on a button of a window (its child named as the window's field, not a nested window's), once the
	/// window has started; NGUI takes no tap on a button that is hidden or disabled (the album's back button stays hidden
	/// on its blank till AssetModule shows it).
	/// </summary>
	public static void Tap(Component window, string button)
	{
		EngineLoop.RunFrame();
		UIButton b = window.GetComponentsInChildren<UIButton>(true).Where(x => x.name == button).OrderBy(x => x.GetComponentsInParent<Transform>(true).Length).First();
		Assert.True(b.isEnabled && b.gameObject.activeInHierarchy, button + " is hidden or disabled");
		EventDelegate.Execute(b.onClick);
	}

	/// <summary>The player's tap on a message window's confirm button, or its yes button where it asks, of the layout shown.</summary>
	public static void Confirm(MessageWindow window)
	{
		Tap(window, new[] { window.shortConfirmButton, window.shortYesButton, window.longConfirmButton, window.longYesButton }.First(x => x.gameObject.activeInHierarchy).name);
	}

	/// <summary>The player's tap on a message window's no button, of the layout shown.</summary>
	public static void Cancel(MessageWindow window)
	{
		Tap(window, new[] { window.shortNoButton, window.longNoButton }.First(x => x.gameObject.activeInHierarchy).name);
	}

	/// <summary>The player's taps on a reward window's mask till it closes (a tap while its rewards still come shows them all at once).</summary>
	public static void TapMask(RewardWindow window)
	{
		UIEventListener mask = window.GetComponentsInChildren<UIEventListener>(true).First(x => x.name == "maskEventListener");
		Assert.True(EngineLoop.RunUntil(() =>
		{
			Assert.True(mask.gameObject.activeInHierarchy, "the mask is hidden");
			mask.SendMessage("OnClick");
			return !window.gameObject.activeSelf;
		}, 600));
	}

	/// <summary>Sends a request as a view does and runs frames until its reply came.</summary>
	public T Send<T>(object packet) where T : class
	{
		T res = null;
		View.SendPacketToServer<T>(packet, r => res = r, false);
		Assert.True(RunUntil(() => res != null), "no answer to " + packet.GetType().Name);
		return res;
	}

	/// <summary>The player's taps on the battle view's mode button till the heroes fight on auto (it answers once the battle takes input).</summary>
	public void Auto()
	{
		Assert.True(RunUntil(() => BattleView.instance != null && ActorManager.instance != null && ActorManager.instance.GetUseHero() != null, 1200));
		Assert.True(RunUntil(() =>
		{
			if (!Assets.Scripts.Battle.Model.OutSideData.IsAuto())
			{
				EventDelegate.Execute(BattleView.instance.modeUI.buttons[Assets.Scripts.Battle.Model.OutSideData.ControlType].onClick);
			}
			return Assets.Scripts.Battle.Model.OutSideData.IsAuto();
		}, 1200));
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

	/// <summary>Does the action with the game's clock the given minutes ahead, then sets the clock back.</summary>
	public void Later(int minutes, System.Action action)
	{
		var time = TeldatiaModuleManager.timeModule;
		time.SetServerTime(time.ConvertToServerTime(time.Now) + minutes * 60000L);
		try
		{
			action();
		}
		finally
		{
			time.SetServerTime(time.ConvertToServerTime(time.Now) - minutes * 60000L);
		}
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
