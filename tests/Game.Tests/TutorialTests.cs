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

		// The returning player logs out and plays again: LoginView's own login routes to the home page.
		TeldatiaModuleManager.guiModule.ChangeViewToLogin();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is LoginView login && !string.IsNullOrEmpty(login.serverLoginText.text), 3000));
		((LoginView)ViewManager.Inst.CurrentView).OnClick_PlayGame();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView, 3000));
	}
}
