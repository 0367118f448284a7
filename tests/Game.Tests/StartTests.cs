using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1 and 2, the start: from the splash, the logo scene's guest button signs in a new guest at the sign-in stand-in,
// touch to start runs the soft update, and LoginView's Play logs in against VirtualServer and opens a first-time player's first story
// (GameSession plays it so); the logo scene registers the device for push. A guest binds a named account, whose wrong password is refused with the logo's alert, and the sign-in
// list's clear button wipes the install; those tests start their own game from the splash (their own collection: the "Game" collection's session is past the logo scene).
[Collection("Game")]
public class StartTests
{
	private readonly GameSession game;

	public StartTests(GameSession game)
	{
		this.game = game;
	}

	[Fact]
	public void TheStartSignsInAGuestUpdatesAndLogsInToTheFirstStory()
	{
		Assert.True(game.LoggedIn, "the first story did not open");
		LoginAccountManager accounts = WebLoginService.Inst.accounts;
		Assert.Equal(LoginType.Try, accounts.LoginType);
		Assert.Equal(accounts.TryAccount.Sid, LoginData.sid);
		Assert.Equal(LoginData.sid, TeldatiaModuleManager.dataModule.playerService.sid);
		// The soft update unpacked the story package beside the settings package, and indexed both.
		string index = File.ReadAllText(Path.Combine(SoftUpdateManager.softUpdatesPath, "index.txt"));
		Assert.Contains("zhtw_settings", index);
		Assert.Contains("zhtw_story.zip", index);
		Assert.True(File.Exists(Path.Combine(SoftUpdateManager.softUpdatesPath, "zhtw_StoryDataMeta.txt")));
		// The server list's one server, and what the logo scene kept for the game.
		Assert.Equal(1, TeldatiaModuleManager.dataModule.playerService.serverId);
		Assert.NotNull(TrackingSdkManager.Inst);
		Assert.NotNull(TeldatiaGCMManager.Inst);
		// The logo scene registered the device's push token at the push host.
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, TeldatiaGCMManager.Inst.udid);
		Assert.StartsWith(GCM.Register(TeldatiaGCMManager.Inst.GoogleSenderId) + "/", WebServices.PushRegistrations[TeldatiaGCMManager.Inst.udid]);
	}

	// The debug log (TeldatiaDebug, which the logo scene starts) sends a logged error to this machine, as the
	// host sets it, within its 10 s interval.
	[Fact]
	public void TheDebugLogSendsTheLoggedErrorsToThisMachine()
	{
		using (System.Net.Sockets.UdpClient udp = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 8001)))
		{
			System.Threading.Tasks.Task<System.Net.Sockets.UdpReceiveResult> received = udp.ReceiveAsync();
			Debug.LogError("an error for the debug log");
			Assert.True(game.RunUntil(() => received.IsCompleted, 450));
		}
	}
}

// A return to the logo scene (the account view's login button) after a league request, which has the server watch
// the league's feast: the server, its connection closed, throws nothing while the logo scene runs. A game of its own,
// as it leaves the game scene.
[Collection("Start")]
public class LogoReturnTests
{
	[Fact]
	public void AReturnToTheLogoSceneLeavesTheServerQuiet()
	{
		GameSession game = new GameSession();
		Assert.True(game.LoggedIn);
		int? code = null;
		TeldatiaModuleManager.dataModule.leagueService.GetInfoReady(c => code = c);
		Assert.True(game.RunUntil(() => code != null));
		System.Collections.Generic.List<string> thrown = new System.Collections.Generic.List<string>();
		Application.LogCallback log = (text, stack, type) =>
		{
			if (type == LogType.Exception && stack.Contains("VirtualServer"))
				thrown.Add(text);
		};
		Application.logMessageReceived += log;
		try
		{
			LoginData.i18nBtns = LoginData.i18nBtns ?? new[] { true };
			TeldatiaModuleManager.guiModule.ChangeViewToAccountInfo();
			// Once loaded: its loading overlay keeps the taps till its load ends with OpenHome.
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is AccountInfoView view && view.IsCurrentChildView(view)));
			GameSession.Tap(ViewManager.Inst.CurrentView, "LoginButton");
			Assert.True(game.RunUntil(() => LogoView.Inst != null, 1200));
			game.RunUntil(() => false, 450);
		}
		finally
		{
			Application.logMessageReceived -= log;
			EngineLoop.Reset();
		}
		Assert.Empty(thrown);
	}
}

[Collection("Start")]
public class SignInTests
{
	/// <summary>A fresh install's own game from the splash to the logo scene's sign-in (GameSession.OpenLogo), then the test's taps.</summary>
	internal static void FromTheSplash(System.Action play)
	{
		bool useVirtualServer = Config.useVirtualServer;
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		try
		{
			Program.Start();
			GameSession.OpenLogo();
			play();
		}
		finally
		{
			EngineLoop.Reset();
			Config.useVirtualServer = useVirtualServer;
		}
	}

	// The guest's binding button lists the platforms, whose sign-in button (asked first) opens the binding page: the guest
	// becomes a named account, signed in at once; the change button's list then opens the sign-in page; Facebook's refuses.
	[Fact]
	public void AGuestBindsANamedAccountThatSignsInWithItsPasswordAndAWrongOneGetsTheAlert()
	{
		FromTheSplash(() =>
		{
			string guestSid = LoginData.sid;
			Assert.False(string.IsNullOrEmpty(guestSid));
			LogoView logo = LogoView.Inst;
			string account = "p" + System.DateTime.Now.Ticks + "@mail.example";
			GameSession.Tap(logo, "bindingAccountButton");
			GameSession.Tap(logo, "RegisterButton");
			GameSession.Tap(Object.FindObjectOfType<LogoMessageWindow_Subtitle>(), "confirmButton");
			BindingPane binding = logo.webLogin.GetComponentInChildren<BindingPane>();
			UIInput[] inputs = binding.GetComponentsInChildren<UIInput>();
			inputs[0].value = account;
			inputs[1].value = inputs[2].value = "secret1";
			GameSession.Tap(binding, "BindingButton");
			Assert.True(EngineLoop.RunUntil(() => logo.changeAccountButton.activeSelf, 600));
			Assert.Equal(LoginType.Register, WebLoginService.Inst.accounts.LoginType);
			Assert.Equal(guestSid, LoginData.sid);

			// The sign-in page with a wrong password: the logo's alert, and no sign-in.
			LoginData.sid = null;
			GameSession.Tap(logo, "changeAccountButton");
			GameSession.Tap(logo, "RegisterButton");
			GameSession.Tap(Object.FindObjectOfType<LogoMessageWindow_TwoButton>(), "confirmButton");
			LoginPane login = logo.webLogin.GetComponentInChildren<LoginPane>();
			inputs = login.GetComponentsInChildren<UIInput>();
			inputs[0].value = account;
			inputs[1].value = "wrong12";
			GameSession.Tap(login, "LoginButton");
			Assert.True(EngineLoop.RunUntil(() => LogoMessageWindow_Basic.IsShowing(), 600));
			Assert.Contains(Object.FindObjectOfType<LogoMessageWindow_Basic>().GetComponentsInChildren<UILabel>(), x => x.text == "帳號或密碼錯誤。");
			Assert.Null(LoginData.sid);

			inputs[1].value = "secret1";
			GameSession.Tap(login, "LoginButton");
			Assert.True(EngineLoop.RunUntil(() => LoginData.sid != null, 600));
			Assert.Equal(guestSid, LoginData.sid);

			// Facebook's sign-in is not to be had: its button (asked first) gets the refusal.
			GameSession.Tap(logo, "changeAccountButton");
			GameSession.Tap(logo, "FbButton");
			GameSession.Tap(Object.FindObjectOfType<LogoMessageWindow_TwoButton>(), "confirmButton");
			Assert.True(EngineLoop.RunUntil(() => System.Array.Exists(Object.FindObjectsOfType<UILabel>(), x => x.text == "Facebook登入失敗。" && x.gameObject.activeInHierarchy), 600));
		});
	}

	// The sign-in list's clear button (the binding button lists it for a guest) asks first: its cancel keeps the guest
	// and the language, its confirm wipes them and loads the logo scene again, which asks the language and the terms.
	[Fact]
	public void TheSignInListsClearButtonWipesThisInstallAfterAsking()
	{
		FromTheSplash(() =>
		{
			GameSession.Tap(LogoView.Inst, "bindingAccountButton");
			Assert.True(LogoView.Inst.clearButton.activeInHierarchy);
			LogoView.Inst.clearButton.SendMessage("OnClick");
			Assert.True(LogoMessageWindow_TwoButton.IsShowing());
			GameSession.Tap(Object.FindObjectOfType<LogoMessageWindow_TwoButton>(), "cancelButton");
			Assert.False(LogoMessageWindow_TwoButton.IsShowing());
			Assert.False(WebLoginService.Inst.accounts.IsFirstLogin);
			Assert.True(PlayerPrefs.HasKey("i18n"));

			LogoView view = LogoView.Inst;
			LogoView.Inst.clearButton.SendMessage("OnClick");
			GameSession.Tap(Object.FindObjectOfType<LogoMessageWindow_TwoButton>(), "confirmButton");
			Assert.False(PlayerPrefs.HasKey("i18n"));
			Assert.True(EngineLoop.RunUntil(() => LogoView.Inst != null && LogoView.Inst != view && LogoLocalization.IsShowing, 3000));
			GameSession.Tap(Object.FindObjectOfType<LogoLocalization>(), "btn0");
			Assert.True(EngineLoop.RunUntil(() => LogoView.Inst != null && LogoView.Inst.menderProvision.gameObject.activeSelf, 3000));
			Assert.True(WebLoginService.Inst.accounts.IsFirstLogin);
		});
	}
}

// The soft update's complete button (SoftUpdateGameButton) counts down from 20 on its label, and a player who doesn't tap
// it goes on to the login 20 seconds after it shows.
[Collection("Start")]
public class SoftUpdateTests
{
	[Fact]
	public void TheCompleteButtonCountsDownToTheLoginByItself()
	{
		SignInTests.FromTheSplash(() =>
		{
			GameSession.Tap(LogoView.Inst, "touchToStartButton");
			Assert.True(EngineLoop.RunUntil(() => SoftUpdateGame.inst != null && SoftUpdateGame.inst.completeButton.activeSelf, 3000));
			float shown = Time.time;
			UILabel label = SoftUpdateGame.inst.completeButton.GetComponentInChildren<UILabel>();
			System.Collections.Generic.List<string> counted = new System.Collections.Generic.List<string>();
			Assert.True(EngineLoop.RunUntil(() =>
			{
				if (SoftUpdateGame.inst == null)
					return true;
				if (label.text.Length > 0 && counted.LastOrDefault() != label.text)
					counted.Add(label.text);
				return false;
			}, 700));
			Assert.Equal(20f, Time.time - shown, 0);
			Assert.Equal(Enumerable.Range(1, 20).Reverse().Select(x => x.ToString()), counted);
			Assert.True(EngineLoop.RunUntil(() => ViewManager.Inst != null && ViewManager.Inst.CurrentView is LoginView, 3000));
		});
	}
}
