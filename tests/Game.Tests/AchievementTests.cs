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

	/// <summary>The minutes from now to the hour given of the day so many days ahead (a new day's daily list).</summary>
	private static int Until(int days, double hour)
	{
		var time = TeldatiaModuleManager.timeModule;
		return (int)(time.Now.Date.AddDays(days).AddHours(hour) - time.Now).TotalMinutes;
	}

	/// <summary>The achievement window from the home page, on its daily tab once its rows are shown.</summary>
	private AchievementView OpenDaily()
	{
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView home && home != before && HomepageManager.manager.CanClick()));
		GameSession.Tap(ViewManager.Inst.CurrentView, "AchievementButton");
		Assert.True(game.RunUntil(() => AchievementView.Instance != null && Rows().Any(x => x.progress.text != string.Empty)));
		return AchievementView.Instance;
	}

	/// <summary>The list's rows, top first.</summary>
	private static AchievementScrollItem[] Rows()
	{
		return AchievementView.Instance.achievementListScrollView.GetComponentsInChildren<AchievementScrollItem>();
	}

	private static AchievementScrollItem Row(string title)
	{
		return Rows().First(x => x.title.text == title);
	}

	/// <summary>The challenge's card, once shown.</summary>
	private ChallengeItem Card()
	{
		ChallengeItem card = null;
		Assert.True(game.RunUntil(() => (card = AchievementView.Instance.GetComponentsInChildren<ChallengeItem>().FirstOrDefault(x => x.title.text != string.Empty)) != null));
		return card;
	}

	/// <summary>A long press on an icon, till the item detail window's setter of its kind shows the item.</summary>
	public static T LongPress<T>(GameSession game, Component icon, string item) where T : ItemDetailWinSetter
	{
		T shown = null;
		icon.gameObject.SendMessage("OnPress", true);
		Assert.True(game.RunUntil(() => (shown = Object.FindObjectsOfType<T>().FirstOrDefault(x => x.ItemName.text == item)) != null));
		icon.gameObject.SendMessage("OnPress", false);
		return shown;
	}

	// On a day's first two visits the daily tab shows the challenge's card (ChallengeItem: AchievementEveryDayData
	// 5500085, counting mission wins), whose go button opens the story map; from the third it is pinned at the list's top,
	// and its claim pays its piece of equipment once.
	[Fact]
	public void TheDailyChallengeShowsItsCardThenTopsTheListAndPaysOnce()
	{
		game.Later(Until(1, 10), () =>
		{
			OpenDaily();
			ChallengeItem card = Card();
			Assert.Equal(new[] { "每日挑戰", "0/3", "1" }, new[] { card.title.text, card.progress.text, card.itemCount.text });
			Assert.DoesNotContain(Rows(), x => x.title.text == "每日挑戰");
			GameSession.Tap(card, "buttenGoto");
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is MissionCountryView));

			TeldatiaModuleManager.dataModule.playerService.AP = 100;
			TeldatiaModuleManager.dataModule.missionService.BattleMissionType = MissionType.Normal;
			TeldatiaModuleManager.dataModule.missionService.BattleType = BattleType.None;
			for (int i = 0; i < 3; i++)
			{
				MissionTests.Win(game, TeldatiaModuleManager.dataModule.LoadSourceData<MissionData>().First(x => x.id == 9401), 1);
			}
			OpenDaily();
			card = Card();
			Assert.Equal("3/3", card.progress.text);
			Assert.True(card.buttenReceive.activeSelf);
			Object.FindObjectOfType<AchievementSystemWindow>().OnClose();

			AchievementSystemWindow.OpenByResources();
			Assert.True(game.RunUntil(() => AchievementView.Instance != null && Rows().Length > 0 && Rows()[0].title.text == "每日挑戰" && Rows()[0].buttenReceive.activeSelf));
			IEquipService equipment = TeldatiaModuleManager.dataModule.equipService;
			int pieces = equipment.Equipments.Count;
			GameSession.Tap(Rows()[0], "buttenReceive");
			Assert.True(game.RunUntil(() => equipment.Equipments.Count == pieces + 1));
			Assert.NotEqual(0, Claim(5500085).errorCode);
			Assert.Equal(pieces + 1, equipment.Equipments.Count);
		});
	}

	// A row whose task is done in a system shows its go button, which opens that system: the daily mission
	// wins' and the lifelong mission wins' the story map.
	[Fact]
	public void AnUnfinishedRowsGoButtonOpensItsSystem()
	{
		game.Later(Until(2, 10), () =>
		{
			OpenDaily();
			GameSession.Tap(Row("每日任務"), "buttenGoto");
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is MissionCountryView));
			GameSession.Tap(OpenDaily(), "lifelongButton");
			string desc = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementLifelongData>().First(x => x.id == Unreached).desc;
			AchievementScrollItem row = null;
			Assert.True(game.RunUntil(() => (row = Rows().FirstOrDefault(x => x.contents.text == desc && x.buttenGoto.activeSelf)) != null));
			GameSession.Tap(row, "buttenGoto");
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is MissionCountryView));
		});
	}

	// The roll call: in the noon window (IntervalData 1800000201) the daily tab lists the noon roll call (5000001),
	// whose claim gives its AP once; outside the windows neither roll call is offered. A long press on the
	// daily tab's rewards shows the item detail window's setter of each kind: the roll call's AP its description
	// (ItemSetter), the daily task's partner slice its count towards the next star or summon, the challenge's piece of
	// equipment its power level and abilities (EquipmentAndSliceSetter).
	[Fact]
	public void TheNoonRollCallPaysItsApOnceInItsWindowAndTheRewardsShowTheirDetails()
	{
		var player = TeldatiaModuleManager.dataModule.playerService;
		game.Later(Until(3, 12.5), () =>
		{
			OpenDaily();
			Assert.Equal("進行任務戰鬥所需的體力", LongPress<ItemSetter>(game, Row("午休點名").itemIcon, "體力").ItemContent.text);
			ItemSetter slice = LongPress<ItemSetter>(game, Row("每日任務").itemIcon, "夥伴碎片");
			Assert.Contains("/", slice.itemAmount.text);
			Assert.NotEqual(string.Empty, slice.AmountTitle.text);
			EquipmentAndSliceSetter piece = LongPress<EquipmentAndSliceSetter>(game, Card().itemIcon, "裝備");
			Assert.Equal(TeldatiaModuleManager.dataModule.bagService.GetItemDataById(1720001621).powerLevel.ToString(), piece.powerValue.text);
			Assert.NotEqual(string.Empty, piece.equipAbilityName[0].text);

			int ap = player.AP;
			GameSession.Tap(Row("午休點名"), "buttenReceive");
			Assert.True(game.RunUntil(() => player.AP == ap + 30));
			Assert.NotEqual(0, Claim(5000001).errorCode);
			Assert.Equal(ap + 30, player.AP);
		});
		game.Later(Until(3, 15), () =>
		{
			Assert.DoesNotContain(MissionTests.Send<GetAchievementListPacketRes>(game, new GetAchievementListPacket { type = 0 }).achievementData, x => x.id == 5000001 || x.id == 5000002);
			Assert.NotEqual(0, Claim(5000002).errorCode);
		});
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
		GameSession.Tap(ViewManager.Inst.CurrentView, "AchievementButton");
		// It opens on the daily tasks' tab.
		Assert.True(game.RunUntil(() => AchievementView.Instance != null && AchievementView.Instance.GetComponentsInChildren<AchievementScrollItem>().Any(x => x.progress.text != string.Empty)));
		GameSession.Tap(AchievementView.Instance, "HeadsButten");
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
		// The daily tab's button goes back to the daily tasks.
		GameSession.Tap(AchievementView.Instance, "everyDayButton");
		Assert.True(game.RunUntil(() => AchievementView.Instance.AchievementType == AchievementList.AchievementTypeEnum.EVERY_DAY));

		GetAchievementRewardPacketRes refused = Claim(Unreached);
		Assert.NotEqual(0, refused.errorCode);
		Assert.Empty(refused.item.packs);
	}
}
