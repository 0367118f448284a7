using UnityEngine;
using Xunit;

// Tutorial progress: TutorialService.progress reports each new step to the server (SetTutorialProgressPacket),
// which keeps it for the next login's TutorialInitPacket.
[Collection("Game")]
public class TutorialTests
{
	private readonly GameSession game;

	public TutorialTests(GameSession game)
	{
		this.game = game;
	}

	[Fact]
	public void ANewTutorialStepIsKeptByTheServerForTheNextLogin()
	{
		Assert.True(game.LoggedIn);
		ITutorialService tutorialService = TeldatiaModuleManager.dataModule.tutorialService;
		int step = tutorialService.progress + 1;

		tutorialService.progress = step;

		Assert.True(game.RunUntil(() => PlayerPrefs.GetInt("tutorial_progress", 0) == step), "the server did not keep the step");
	}
}
