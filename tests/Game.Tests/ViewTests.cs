using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// After login, every view a job loads opens by the game's own call (GUIModule, ViewManager) on its blank
// placeholder prefab, and every window opens by its static Open; each stays open, and nothing throws on the way.
[Collection("Game")]
public class ViewTests
{
	private readonly GameSession game;

	public ViewTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static GUIModule Gui
	{
		get { return (GUIModule)TeldatiaModuleManager.guiModule; }
	}

	// Runs the call, then frames until the check holds and a while after; what threw on the way, else null.
	private string Open(string name, Action call, Func<bool> isOpen)
	{
		List<string> errors = new List<string>();
		Application.LogCallback onLog = (condition, stackTrace, type) =>
		{
			if (type == LogType.Exception)
			{
				string[] lines = condition.Split('\n');
				errors.Add(lines[0].Trim() + (lines.Length > 1 ? " " + lines[1].Trim() : string.Empty));
			}
		};
		Application.logMessageReceived += onLog;
		try
		{
			call();
			bool opened = game.RunUntil(isOpen, 600);
			EngineLoop.RunFrames(30);
			if (errors.Count > 0)
			{
				return name + ": " + string.Join(" | ", errors.Distinct());
			}
			return opened && isOpen() ? null : name + ": did not open";
		}
		catch (Exception e)
		{
			return name + ": " + e.GetType().Name + " " + e.Message + " " + e.StackTrace.Split('\n')[0].Trim();
		}
		finally
		{
			Application.logMessageReceived -= onLog;
		}
	}

	private string OpenView(string viewType, Action call)
	{
		return Open(viewType, call, () => ViewManager.Inst.CurrentView != null && ViewManager.Inst.CurrentView.GetType().Name == viewType);
	}

	private string OpenWindow<T>(Action call) where T : FrontView
	{
		// Found among the current view's objects (a plural lookup, which adds no blank); a window with nothing to
		// show closes itself.
		return Open(typeof(T).Name, call, () => ViewManager.Inst.CurrentView.GetComponentsInChildren<T>(true).Length > 0);
	}

	// The views that open on their placeholders; README ("Screens that can't open yet") lists the others and why.
	[Fact]
	public void TheViewsOpenByTheGamesOwnCalls()
	{
		int kachaFrames = 0;
		List<string> failures = new List<string>
		{
			OpenView("FriendSystemUIControl", () => Gui.ChangeViewToFriendSystem()),
			OpenView("IAPStoreSystem", () => Gui.ChangeViewToIapStore()),
			OpenView("TreasureSystemEntrance", () => Gui.ChangeViewToHomepageTreasureSystem()),
			OpenView("LeagueView", () => Gui.ChangeViewToLeagueSystem()),
			OpenView("CobattleSystem", () => Gui.ChangeViewToCobattleUIView()),
			OpenView("ActivityMixEntrance", () => Gui.ChangViewToActivityMixEntrance()),
			OpenView("HomepageView", () => Gui.ChangeViewToHomepage()),
			OpenView("AccountInfoView", () => Gui.ChangeViewToAccountInfo()),
			OpenView("PartnerSystem", () => Gui.ChangeViewToPartnerSystem()),
			OpenView("InfiniteView", () => Gui.ChangeViewToInfiniteView()),
			OpenView("ArenaView", () => Gui.ChangeViewToArenaSystem()),
			OpenView("InviteNumberView", () => Gui.ChangeViewToInviteCode()),
			OpenView("TrialTowerView", () => Gui.ChangeViewToTrialTower()),
			OpenView("AlbumView", () => Gui.ChangeViewToAlbum()),
			OpenView("MissionActivityView", () => Gui.ChangeViewToActivityMission()),
			OpenView("MissionDailyView", () => Gui.ChangeViewToDailyMission()),
			OpenView("ChartsSystem", () => Gui.ChangeViewToChartsSystem()),
			OpenView("TeamUpView", () => Gui.ChangeViewToTeamUpSystem()),
			OpenView("SmeltSystemEntrance", () => Gui.ChangeViewToSmeltSystem()),
			OpenView("EquipWarehouseSystem", () => Gui.ChangeViewToEquipWarehouseSystem()),
			OpenView("HomepageEquipSystemVer5", () => Gui.ChangeViewToHomepageEquipSystem()),
			OpenView("StoreSystem", () => Gui.ChangeViewToStore()),
			Open("StorePane", () => Gui.ChangeViewToStorePane(Packet.Store.StoreType.Active), () => ViewManager.Inst.CurrentView is StoreSystem && ViewManager.Inst.CurrentView.GetComponentsInChildren<StoreGoodsObject>().Length > 0),
			// The first story, as LoginView plays it; an album story, as the album's story list sets it; the battle's
			// team, with the mission's type and data as the mission stage passes them.
			OpenView("StorySystem", () => Gui.WatchStory(TeldatiaModuleManager.dataModule.tutorialService.FindFirstStoryId())),
			OpenView("AlbumStorySystem", () =>
			{
				TeldatiaModuleManager.dataModule.albumService.stories = new[] { Mission(1300001650) };
				ViewManager.LoadView("AlbumStorySystem");
			}),
			// Its map with the grid of its nodes (AngelEyeTests opens the Angel Eye map over it).
			OpenView("MissionCountryView", () => Gui.ChangeViewToMissionSystem()),
			OpenView("BattleAdjustSystem", () => ViewManager.LoadViewNonAutoCloseLoadingAni("BattleAdjustSystem", null, new List<object> { BattleAdjustSystem.OpenBattleAdjustSystemType.mission, Mission(1300001050) })),
			// Stays a while: its OnStart, which runs on after a view is left, loads the machines' models.
			Open("KachaSystem", () => Gui.ChangeViewToKachaSystem(), () => ViewManager.Inst.CurrentView is KachaSystem && ++kachaFrames > 300),
		};
		failures.RemoveAll(x => x == null);
		Assert.True(failures.Count == 0, string.Join("\n", failures));
	}

	private static Packet.Pack Reward()
	{
		return new Packet.Pack { id = -1, itemId = 1700000002, amount = 1 };
	}

	private static MissionData Mission(long id)
	{
		return TeldatiaModuleManager.dataModule.LoadSourceData<MissionData>().First(x => x.id == id);
	}

	// A child view (View.OpenChild) opens by its view's own handler, found by name among the view's children.
	private string OpenChild<T>(Action tap) where T : View
	{
		return Open(typeof(T).Name, tap, () => ViewManager.Inst.CurrentView != null && ViewManager.Inst.CurrentView.GetComponentsInChildren<T>(true).Any(x => x.gameObject.activeSelf && x.IsCurrentChildView(x)));
	}

	[Fact]
	public void TheChildViewsOpenByTheirViewsHandlers()
	{
		List<string> failures = new List<string>
		{
			OpenView("InfiniteView", () => Gui.ChangeViewToInfiniteView()),
			OpenChild<InfiniteBingoView>(() => GameSession.Tap(ViewManager.Inst.CurrentView, "ClearButton")),
			OpenView("InfiniteView", () => Gui.ChangeViewToInfiniteView()),
			OpenChild<InfiniteRankList>(() => GameSession.Tap(ViewManager.Inst.CurrentView, "RankButton")),
			OpenView("LeagueView", () => Gui.ChangeViewToLeagueSystem()),
			OpenChild<LeagueGoddessView>(() => GameSession.Tap(ViewManager.Inst.CurrentView, "LeagueWorshipBtn")),
			OpenChild<LeagueStudyView>(() => GameSession.Tap(ViewManager.Inst.CurrentView, "LeagueResearchBtn")),
			OpenChild<LeagueMissionView>(() => GameSession.Tap(ViewManager.Inst.CurrentView, "LeagueMissionBtn")),
			OpenView("MissionCountryView", () => Gui.ChangeViewToMissionSystem()),
			// Its node's tap zooms in to the node's list, whose battle row opens the stage.
			OpenChild<MissionStageView>(() =>
			{
				UnityEngine.Object.FindObjectsOfType<MissionMapItem>().Single(x => x.nodeData.id == 9250).SendMessage("OnClick");
				game.RunUntil(() => ViewManager.Inst.CurrentView.GetComponentsInChildren<MainMissionObject>().Length > 0);
				game.RunUntil(() => false, 120);
				ViewManager.Inst.CurrentView.GetComponentsInChildren<MainMissionObject>().First(x => x.missionName.text == Mission(1300001050).name).SendMessage("OnClick");
			}),
			// An activity's row opens its mission list, whose battle row opens the stage (their taps: UI messages).
			OpenView("MissionActivityView", () => Gui.ChangeViewToActivityMission()),
			OpenChild<MissionActivityListView>(() => ViewManager.Inst.CurrentView.GetComponentsInChildren<ActivityObject>().First().SendMessage("OnClick")),
			OpenChild<MissionStageView>(() => ViewManager.Inst.CurrentView.GetComponentsInChildren<MainMissionObject>().First().SendMessage("OnClick")),
			OpenView("MissionDailyView", () => Gui.ChangeViewToDailyMission()),
			OpenChild<MissionStageView>(() => ViewManager.Inst.CurrentView.GetComponentsInChildren<MainMissionObject>().First().SendMessage("OnClick")),
		};
		failures.RemoveAll(x => x == null);
		Assert.True(failures.Count == 0, string.Join("\n", failures));
	}

	[Fact]
	public void TheWindowsOpenByTheirStaticOpen()
	{
		List<string> failures = new List<string>
		{
			OpenView("FriendSystemUIControl", () => Gui.ChangeViewToFriendSystem()),
			OpenWindow<MailWindow>(() => MailWindow.OpenByResources()),
			OpenWindow<BagWindow>(() => BagWindow.OpenByResources()),
			OpenWindow<BuyCoinWindow>(() => BuyCoinWindow.OpenByResources(BuyCoinWindow.BuyType.Money)),
			OpenWindow<SystemTipWindow>(() => SystemTipWindow.OpenByResources()),
			OpenWindow<ItemDetailWindow>(() => ItemDetailWindow.OpenByResources(TeldatiaModuleManager.dataModule.bagService.items[0].detail)),
			OpenWindow<placard>(() => placard.OpenByResources("http://localhost/")),
			OpenWindow<BuyDiamondWindow>(() => BuyDiamondWindow.OpenByResources(10)),
			OpenWindow<DailyRewardWindow>(() => DailyRewardWindow.OpenByResources()),
			OpenWindow<ActivityViewWindow>(() => ActivityViewWindow.OpenByResources()),
			OpenWindow<AchievementSystemWindow>(() => AchievementSystemWindow.OpenByResources()),
			OpenWindow<WeeklyPackageFrontView>(() => WeeklyPackageFrontView.OpenByResources()),
			// Each reward's cell steps the grid's line (RewardWindow, PackageWindow).
			OpenWindow<RewardWindow>(() => RewardWindow.OpenByResources(new Packet.Acquisition { packs = { Reward(), Reward() } })),
			OpenWindow<PackageWindow>(() => PackageWindow.OpenNoDoubleByResources(new Packet.Package { acquisition = new Packet.Acquisition { packs = { Reward() } } })),
			Open("ChatView", () => TeldatiaModuleManager.chatroomModule.Show(ViewManager.Inst.CurrentView.gameObject), () => ViewManager.Inst.CurrentView.GetComponentsInChildren<ChatroomUIControl>(true).Length > 0),
			// Leaving the view takes its windows with it.
			OpenView("LeagueView", () => Gui.ChangeViewToLeagueSystem()),
		};
		failures.RemoveAll(x => x == null);
		Assert.True(failures.Count == 0, string.Join("\n", failures));
	}
}
