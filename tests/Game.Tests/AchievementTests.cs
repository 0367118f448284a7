using System.Linq;
using Packet;
using UnityEngine;
using Xunit;

// Job 30, achievements: the lists AchievementManager asks (GetAchievementListPacket: 0 daily tasks, 1 lifelong, 2
// commander tasks) move when the player does what each achievement's type counts, here a mission won; the state the
// home page dot reads (AchievementService.AchievementStateInit) counts what is claimable; in the achievement window
// (AchievementSystemWindow), the commander tab's reached row pays its reward once (its receive button), and the server
// refuses a second claim and an unreached one.
[Collection("Game")]
public class AchievementTests
{
	private const long Commander = 5100085;
	private const long DailyTask = 5000085;
	private const long Unreached = 5100002;
	private readonly GameSession game;

	public AchievementTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private AchievementData Listed(int list, long id)
	{
		return MissionTests.Send<GetAchievementListPacketRes>(game, new GetAchievementListPacket { type = list }).achievementData.First(x => x.id == id);
	}

	private GetAchievementRewardPacketRes Claim(long id)
	{
		return MissionTests.Send<GetAchievementRewardPacketRes>(game, new GetAchievementRewardPacket { id = id });
	}

	/// <summary>The achievement window's row of the commander task, when it shows its receive button.</summary>
	private static AchievementScrollItem Reached()
	{
		string desc = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementLifelongData>().First(x => x.id == Commander).desc;
		return AchievementView.Instance.GetComponentsInChildren<AchievementScrollItem>().FirstOrDefault(x => x.contents.text == desc && x.buttenReceive.activeSelf && !x.buttenGoto.activeSelf);
	}

	[Fact]
	public void AWonMissionMovesTheAchievementsAndAReachedOnePaysOnce()
	{
		int commander = Listed(2, Commander).progress;
		int daily = Listed(0, DailyTask).progress;
		TeldatiaModuleManager.dataModule.playerService.AP = 100;
		var missions = TeldatiaModuleManager.dataModule.missionService;
		missions.BattleMissionType = MissionType.Normal;
		missions.BattleType = BattleType.None;
		MissionTests.Win(game, TeldatiaModuleManager.dataModule.LoadSourceData<MissionData>().First(x => x.id == 9401), 1);
		Assert.Equal(commander + 1, Listed(2, Commander).progress);
		Assert.Equal(daily + 1, Listed(0, DailyTask).progress);
		Assert.Equal(1, Listed(2, Commander).type);

		IAchievementService achievements = TeldatiaModuleManager.dataModule.achievementService;
		achievements.AchievementStateInit();
		Assert.True(game.RunUntil(() => achievements.IsAchievementStateInit));
		Assert.True(achievements.AchievementState.commanderState >= 1);

		// The window's commander tab; the reached row shows its receive button, which claims it.
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
		// The home page keeps the player's taps till its opening windows are done (ShowWindowsRoutine_End): a window
		// opened earlier is recorded on it and opened again (ViewManager.OpenRecordWindow).
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView home && home != before && HomepageManager.manager.CanClick()));
		AchievementSystemWindow.OpenByResources();
		// It opens on the daily tasks' tab.
		Assert.True(game.RunUntil(() => AchievementView.Instance != null && AchievementView.Instance.GetComponentsInChildren<AchievementScrollItem>().Any(x => x.progress.text != string.Empty)));
		AchievementView.Instance.SendAskHeadsPacket();
		Assert.True(game.RunUntil(() => Reached() != null));
		AchievementScrollItem row = Reached();
		IBagService bag = TeldatiaModuleManager.dataModule.bagService;
		long bonus = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementLifelongData>().First(x => x.id == Commander).bonus.id;
		long had = bag.FindByItemId(bonus).amount;
		GameSession.Tap(row, "buttenReceive");
		Assert.True(game.RunUntil(() => bag.FindByItemId(bonus).amount == had + 1000));
		Assert.True(game.RunUntil(() => Reached() == null));
		Assert.Equal((int)AchievementType.HasGet, Listed(2, Commander).type);
		row.AskAchievementReward();
		EngineLoop.RunFrames(30);
		Assert.Equal(had + 1000, bag.FindByItemId(bonus).amount);
		Assert.NotEqual(0, Claim(Commander).errorCode);

		GetAchievementRewardPacketRes refused = Claim(Unreached);
		Assert.NotEqual(0, refused.errorCode);
		Assert.Empty(refused.item.packs);
	}
}
