using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The start: GameManager, started in the game scene as the host starts it, initialises every module, then opens the
// login view, whose Initialize creates the services. It starts its own game in an empty world (its own collection: the
// "Game" collection's session is already past the login view), and leaves the world empty again.
[Collection("Start")]
public class StartTests
{
	[Fact]
	public void GameManagerReachesTheLoginViewWithTheServicesAndNoError()
	{
		List<string> errors = new List<string>();
		Application.LogCallback onLog = (condition, stackTrace, type) =>
		{
			if (type == LogType.Exception || type == LogType.Error || type == LogType.Assert)
			{
				errors.Add(condition);
			}
		};
		bool useVirtualServer = Config.useVirtualServer;
		EngineLoop.Reset();
		Application.logMessageReceived += onLog;
		try
		{
			Config.useVirtualServer = true;
			Program.CreateScene();
			bool reached = EngineLoop.RunUntil(() => ViewManager.Inst.CurrentView is LoginView && TeldatiaModuleManager.dataModule.playerService != null, 300);
			EngineLoop.RunFrames(10);

			Assert.True(reached, "the login view was not reached");
			Assert.IsType<LoginView>(ViewManager.Inst.CurrentView);
			DataModule dataModule = TeldatiaModuleManager.dataModule;
			Assert.True(dataModule.IsDone);
			Assert.NotNull(dataModule.playerService);
			Assert.NotNull(dataModule.loginService);
			Assert.NotNull(dataModule.missionService);
			Assert.Empty(errors);
		}
		finally
		{
			Application.logMessageReceived -= onLog;
			EngineLoop.Reset();
			Config.useVirtualServer = useVirtualServer;
		}
	}
}
