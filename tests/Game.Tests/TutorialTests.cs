using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Tutorial: TutorialService.progress reports each new step to the server (SetTutorialProgressPacket), which keeps it
// for the next login's TutorialInitPacket; the login's routing (LoginView.StartGamePlayRoutine) checks the progress
// against the tutorial's mission lists, so a player who played them and the advanced battle tutorial goes home.
[Collection("Game")]
public class TutorialTests
{
	private readonly GameSession game;
	private readonly ITutorialService tutorialService = TeldatiaModuleManager.dataModule.tutorialService;

	public TutorialTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	[Fact]
	public void ANewTutorialStepIsKeptByTheServerForTheNextLogin()
	{
		int step = tutorialService.progress + 1;

		tutorialService.progress = step;

		Assert.True(game.RunUntil(() => PlayerPrefs.GetInt("tutorial_progress", 0) == step), "the server did not keep the step");
	}

	[Fact]
	public void APlayerPastTheTutorialsMissionsAndAdvancedBattleGoesHome()
	{
		var dataModule = TeldatiaModuleManager.dataModule;
		// Not played yet, the tutorial's lists send a player past them back to the second story.
		tutorialService.progress = 200;
		tutorialService.CheckProgress();
		Assert.True(tutorialService.isSecondStoryTutorial);

		IPlayerService player = dataModule.playerService;
		player.AP = 100;
		var missions = dataModule.missionService;
		missions.BattleMissionType = MissionType.Normal;
		missions.BattleType = BattleType.None;
		foreach (long listId in new[] { 3000010001L, 3005010001L, 3000010002L })
		{
			foreach (MissionData mission in dataModule.LoadSourceData<MissionData>().Where(x => x.belong != null && x.belong.id == listId).OrderBy(x => x.progress))
			{
				MissionTests.Win(game, mission, 1);
			}
		}
		tutorialService.CheckAndSendBattleTutorial(1);
		Assert.True(game.RunUntil(() => PlayerPrefs.GetInt("tutorial_advanced", 0) == 1));
		dataModule.missionService.MissionProgressInit();
		Assert.True(game.RunUntil(() => dataModule.missionService.IsMissionProgressInit));

		tutorialService.progress = 200;
		tutorialService.CheckProgress();
		Assert.False(tutorialService.isAdvancedTutorial);
		Assert.True(tutorialService.isHomepageLaunch);

		// The returning player logs out from the home page (its back button's logout) and plays again: LoginView's own
		// login routes to the home page.
		Logout(game);
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LoginView login && !string.IsNullOrEmpty(login.serverLoginText.text), 3000));
		GameSession.Tap(ViewManager.Inst.CurrentView, "PlayButton");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView, 3000));
	}

	// The system-open steps (TutorialSystemOpen, on the level-up window and the home page): a player past the second
	// story who reaches level 3 gets the partners' step after the level-up window (SystemOpenWindow), whose tap sets the
	// progress to 150 and opens the partner system, where a partner's page shows its level-up hint; at level 12, the
	// treasure and smelt steps (1000, 1002).
	[Fact]
	public void TheLevelUpsOpenTheirSystemStepsWhoseTapsSetTheirProgress()
	{
		var dataModule = TeldatiaModuleManager.dataModule;
		IPlayerService player = dataModule.playerService;
		int level = player.Level, progress = tutorialService.progress;
		tutorialService.progress = 20;
		player.Level = 3;
		try
		{
			TeldatiaThread.Start(LevelUpEffectLauncher.LaunchRoutine(2, 3, null));
			LevelUpEffectWindow levelUp = null;
			Assert.True(game.RunUntil(() => (levelUp = Object.FindObjectOfType<LevelUpEffectWindow>()) != null));
			EngineLoop.RunFrame();
			GameSession.Tap(levelUp, "TouchAnywhere");
			SystemOpenWindow open = null;
			Assert.True(game.RunUntil(() => (open = Object.FindObjectOfType<SystemOpenWindow>()) != null && open.GetComponentInChildren<UILabel>().text == "夥伴強化已開放，快去提升夥伴的等級吧！"));

			open.SendMessage("OnClick");
			Assert.Equal(150, tutorialService.progress);
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is PartnerSystem && PlayerPrefs.GetInt("tutorial_progress", 0) == 150, 1200));
			Packet.Partner partner = dataModule.partnerService.partners.First(x => x.lv < 3);
			GameSession.Give(1701000010, 1);
			PartnerSystem system = (PartnerSystem)ViewManager.Inst.CurrentView;
			system.OpenPartnerInformationUI(partner.id);
			Assert.True(system.GetComponentsInChildren<Transform>(true).First(x => x.name == "partnerStrengthenButtonRemindObject").gameObject.activeSelf);

			// Past the partners' equipment step (600), a won mission's exp takes the player to level 12 (the level table and
			// MAX_KNIGHT_LEVEL reach it): the level-up window gives the treasure step, whose tap sets 1000 and opens the
			// treasure system; the home page then gives the smelt step (TutorialSystemOpenWindow), whose tap sets 1002.
			tutorialService.progress = 600;
			player.Level = 11;
			player.Exp = player.GetPlayerExpMax(11) - 1;
			player.AP = 100;
			dataModule.missionService.BattleMissionType = MissionType.Normal;
			dataModule.missionService.BattleType = BattleType.None;
			dataModule.missionService.MergeBattleResultPacketResExp(MissionTests.Win(game, dataModule.LoadSourceData<MissionData>().First(x => x.id == 9401), 1));
			Assert.Equal(12, player.Level);
			TeldatiaThread.Start(LevelUpEffectLauncher.LaunchRoutine(11, 12, null));
			Assert.True(game.RunUntil(() => (levelUp = Object.FindObjectOfType<LevelUpEffectWindow>()) != null));
			EngineLoop.RunFrame();
			GameSession.Tap(levelUp, "TouchAnywhere");
			Assert.True(game.RunUntil(() => (open = Object.FindObjectOfType<SystemOpenWindow>()) != null && open.GetComponentInChildren<UILabel>().text == "寶物系統已開放，快去看看吧！"));
			open.SendMessage("OnClick");
			Assert.Equal(1000, tutorialService.progress);
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is TreasureSystemEntrance, 1200));

			TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
			TutorialSystemOpenWindow smelt = null;
			Assert.True(game.RunUntil(() => (smelt = Object.FindObjectOfType<TutorialSystemOpenWindow>()) != null && smelt.GetComponentInChildren<UILabel>().text == "碎片合成已開放，快去熔煉看看吧！", 1200));
			smelt.SendMessage("OnClick");
			Assert.Equal(1002, tutorialService.progress);
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is SmeltSystemEntrance && PlayerPrefs.GetInt("tutorial_progress", 0) == 1002, 1200));
		}
		finally
		{
			// The other jobs' tests start from the login's level and progress.
			player.Level = level;
			tutorialService.progress = progress;
		}
	}

	// The home page's back button's logout, once the home page has loaded (its loading overlay keeps the taps till its
	// load ends with OpenHome).
	internal static void Logout(GameSession game)
	{
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView home && home.IsCurrentChildView(home)));
		TeldatiaModuleManager.guiModule.ChangeViewToLogin();
	}
}

// Jobs 2 and 35, the new player's path after the first story: its taps lead into the tutorial battle
// (BattleTutorialViewTop), whose teacher's lines and teaching pages close on the player's taps; the joystick moves, the roll button rolls,
// the slime falls and the Slime King comes; the ult button, then auto on the mode button, win it (the pause button
// pauses it on the way). The victory sends CompleteBattleTutorial, sets progress 10 and plays the second story
// (MissionData 1300000001). The player quits in it; back at progress 10, the login sends him to the advanced tutorial
// he has not played; its pages, attack and fever buttons and hero changes lead to its boss, beaten on auto, and its end
// is sent to the server and plays the second story, whose end is won on the server (progress 20, the level rises) and
// goes to the mission map. The account page's tutorial battle, quit from its pause, goes back there.
[Collection("Tutorial")]
public class TutorialPathTests
{
	private readonly GameSession game;

	public TutorialPathTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	[Fact]
	public void TheFirstStoryLeadsThroughTheTutorialBattleAndTheSecondStoryAndTheLoginToTheAdvancedBattle()
	{
		var dataModule = TeldatiaModuleManager.dataModule;
		ITutorialService tutorial = dataModule.tutorialService;
		StorySystem story = (StorySystem)ViewManager.Inst.CurrentView;
		Assert.True(game.RunUntil(() =>
		{
			if (tutorial.progress < 1)
			{
				story.GetComponentInChildren<StoryFullScreenManager>(true).SendMessage("OnClick");
			}
			return BattleView.instance is BattleTutorialView;
		}, 1200));

		BattleTutorialView battle = (BattleTutorialView)BattleView.instance;
		BattleTutorialProcess process = null;
		var pages = new Dictionary<BattleTutorialProcess.tutorialStage, BattleTutorialProcess.tutorialStage>
		{
			{ BattleTutorialProcess.tutorialStage.MovePage, BattleTutorialProcess.tutorialStage.MovePageFinish },
			{ BattleTutorialProcess.tutorialStage.RollPage, BattleTutorialProcess.tutorialStage.RollPageFinish },
			{ BattleTutorialProcess.tutorialStage.UltPage, BattleTutorialProcess.tutorialStage.UltPageFinish },
		};
		int level = dataModule.playerService.Level;
		bool paused = false;
		List<string> heard = new List<string>();
		bool won = game.RunUntil(() =>
		{
			if (ViewManager.Inst.CurrentView is StorySystem)
			{
				return true;
			}
			Listen(heard);
			process = (StageManager.instance as BattleTutorialStageManager)?.tutorialEvent;
			if (process == null || BattleTutorialTeach.Instance == null)
			{
				return false;
			}
			BattleTutorialProcess.tutorialStage now = process.Now;
			if (pages.ContainsKey(now))
			{
				BattleTutorialTeach.Instance.ClosePage(pages[now]);
			}
			else if (now == BattleTutorialProcess.tutorialStage.Move && !paused)
			{
				// The pause button stops the game and shows the skip window; its back button goes on.
				paused = Pause(battle);
				EventDelegate.Execute(battle.battleTutorialViewTop.SkipTeachingWindowwBackBtn.onClick);
				Assert.False(TeldatiaModuleManager.timeModule.IsGlobalPaused);
			}
			else if (now == BattleTutorialProcess.tutorialStage.Move)
			{
				Assets.Scripts.Battle.View.Gesture.JoysticView.instance.joystick.onMove.Invoke(Vector2.right);
			}
			else if (now == BattleTutorialProcess.tutorialStage.Roll)
			{
				Assets.Scripts.Battle.View.Gesture.JoysticView.instance.transform.Find("Roll").GetComponent<ETCButton>().onPressed.Invoke();
			}
			else if (now == BattleTutorialProcess.tutorialStage.Ult && battle.skillUI.skillButton[0].UltActive.activeInHierarchy)
			{
				EventDelegate.Execute(battle.skillUI.skillButton[0].UltActive.GetComponent<UIButton>().onClick);
			}
			else if (now == BattleTutorialProcess.tutorialStage.Boss && !Assets.Scripts.Battle.Model.OutSideData.IsAuto())
			{
				EventDelegate.Execute(battle.modeUI.buttons[Assets.Scripts.Battle.Model.OutSideData.ControlType].onClick);
			}
			return false;
		}, 20000);
		Assert.True(won, "the tutorial battle stopped at " + (process == null ? "its start" : process.Now.ToString()));
		Assert.Equal(new[] { "歡迎來到戰鬥教學！我是負責指導你的導師。", "跟著畫面的提示移動、翻滾，再用必殺技打倒敵人吧！" }, heard);
		Assert.True(TeldatiaModuleManager.playerPrefsModule.GetBool("BattleTutorialStateKey", false, true));
		Assert.Equal(10, tutorial.progress);

		// The player quits in the second story and comes back: the login sends him to the advanced tutorial, which he has
		// not played; its end plays the second story, as he is still at progress 10 (the login's services are new ones).
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is StorySystem s && s.IsCurrentChildView(s), 3000));
		TutorialTests.Logout(game);
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LoginView login && !string.IsNullOrEmpty(login.serverLoginText.text), 3000));
		GameSession.Tap(ViewManager.Inst.CurrentView, "PlayButton");
		Assert.True(game.RunUntil(() => BattleView.instance is BattleAdvancedView, 3000));
		BattleAdvancedView advanced = (BattleAdvancedView)BattleView.instance;
		BattleAdvancedProcess steps = null;
		int bossShown = 0;
		won = game.RunUntil(() =>
		{
			if (ViewManager.Inst.CurrentView is StorySystem)
			{
				return true;
			}
			steps = (StageManager.instance as BattleAdvancedStageManager)?.AdvancedEvent;
			if (steps == null || advanced.battleAdvancedViewTop.Teaching == null)
			{
				return false;
			}
			BattleAdvancedTeach teach = advanced.battleAdvancedViewTop.Teaching;
			var joystick = Assets.Scripts.Battle.View.Gesture.JoysticView.instance;
			if (joystick == null)
			{
				return false;
			}
			switch (steps.Now)
			{
				case BattleAdvancedProcess.battleAdvancedStage.None:
					if (teach.TutorialStepObject[0].activeSelf)
					{
						steps.Now = BattleAdvancedProcess.battleAdvancedStage.Step1_ShowWava;
					}
					break;
				case BattleAdvancedProcess.battleAdvancedStage.Step1_ShowWava:
					advanced.StartCoroutine(Press(joystick.transform.Find("Attack").GetComponent<ETCButton>()));
					break;
				case BattleAdvancedProcess.battleAdvancedStage.Step1_BattleFinish:
					steps.Now = BattleAdvancedProcess.battleAdvancedStage.Step2_ChangeHero;
					teach.ChangeSecondHero();
					steps.Now = BattleAdvancedProcess.battleAdvancedStage.Step2_ShowWava;
					break;
				case BattleAdvancedProcess.battleAdvancedStage.Step2_BattleFinish:
					steps.Now = BattleAdvancedProcess.battleAdvancedStage.Step3_ChangeHero;
					teach.ChangeThirdHero();
					steps.Now = BattleAdvancedProcess.battleAdvancedStage.Step3_ShowWava;
					break;
				case BattleAdvancedProcess.battleAdvancedStage.Step2_ShowWava:
				case BattleAdvancedProcess.battleAdvancedStage.Step3_ShowWava:
					advanced.StartCoroutine(Press(joystick.transform.Find("Fever").GetComponent<ETCButton>()));
					break;
				case BattleAdvancedProcess.battleAdvancedStage.Boss_ShowFinish:
					// The boss's page shows once the routine has seen its show end.
					if (++bossShown > 2)
					{
						steps.Now = BattleAdvancedProcess.battleAdvancedStage.Boss_BattleStar;
					}
					break;
				case BattleAdvancedProcess.battleAdvancedStage.Boss_BattleStar:
					if (!Assets.Scripts.Battle.Model.OutSideData.IsAuto())
					{
						EventDelegate.Execute(advanced.modeUI.buttons[Assets.Scripts.Battle.Model.OutSideData.ControlType].onClick);
					}
					break;
			}
			return false;
		}, 30000);
		Assert.True(won, "the advanced tutorial stopped at " + (steps == null ? "its start" : steps.Now.ToString()));
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial_advanced", 0));
		tutorial = dataModule.tutorialService;
		Assert.Equal(10, tutorial.progress);

		// The second story, read to its end, goes to the mission map; its win raises the level.
		story = (StorySystem)ViewManager.Inst.CurrentView;
		int frames = 0;
		Assert.True(game.RunUntil(() =>
		{
			// A tap a half second, while the story is on.
			if (++frames % 30 == 0 && ViewManager.Inst.CurrentView == story)
			{
				story.GetComponentInChildren<StoryFullScreenManager>(true).SendMessage("OnClick");
			}
			return ViewManager.Inst.CurrentView is MissionCountryView map && map.IsCurrentChildView(map);
		}, 3000));
		Assert.Equal(20, tutorial.progress);
		Assert.True(dataModule.playerService.Level > level);

		// The account page's tutorial battle, quit from its pause, goes back to the account page.
		TeldatiaModuleManager.guiModule.ChangeViewToAccountInfo();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is AccountInfoView));
		GameSession.Tap(ViewManager.Inst.CurrentView, "Btn_BattleTutorial");
		GameSession.Tap(ViewManager.Inst.CurrentView, "Btn_Battle_Start");
		Assert.True(game.RunUntil(() => { Listen(heard); return (StageManager.instance as BattleTutorialStageManager)?.canAutoPause == true; }, 3000));
		battle = (BattleTutorialView)BattleView.instance;
		Pause(battle);
		EventDelegate.Execute(battle.battleTutorialViewTop.SkipTeachingWindowQuitBtn.onClick);
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is AccountInfoView, 1200));
		Assert.False(TeldatiaModuleManager.timeModule.IsGlobalPaused);
		Assert.Equal(20, tutorial.progress);
	}

	/// <summary>The teacher's line, while she speaks (TutorialTeacher, group 1000 in the tutorial battle): kept, and her tap.</summary>
	private static void Listen(List<string> heard)
	{
		TutorialTeacher teacher = Object.FindObjectsOfType<TutorialTeacher>().FirstOrDefault(x => x.gameObject.activeInHierarchy);
		if (teacher != null)
		{
			heard.Add(teacher.GetComponentInChildren<UILabel>().text);
			EventDelegate.Execute(teacher.transform.Find("NextButton").GetComponent<UIButton>().onClick);
		}
	}

	/// <summary>A button's press in a frame, as the touch screen raises it (what it throws, the frame logs).</summary>
	private static System.Collections.IEnumerator Press(ETCButton button)
	{
		yield return null;
		button.onPressed.Invoke();
	}

	private static bool Pause(BattleTutorialView battle)
	{
		EventDelegate.Execute(battle.pauseUI.pauseButton.GetComponent<UIButton>().onClick);
		Assert.True(TeldatiaModuleManager.timeModule.IsGlobalPaused);
		Assert.True(battle.battleTutorialViewTop.SkipTeachingWindow.activeSelf);
		return true;
	}
}

[CollectionDefinition("Tutorial")]
public class TutorialCollection : ICollectionFixture<GameSession>
{
}
