using System.Linq;
using Packet;
using UnityEngine;
using Xunit;

// VIP and month card daily rewards: AchievementManager.SendAskVIPRewardPacket sends GetAchievementVipRewardPacket (type 0)
// or GetAchievementCardRewardPacket (type 1) and takes the answer as GetAchievementRewardPacketRes.
[Collection("Game")]
public class VipTests
{
	private readonly GameSession game;

	public VipTests(GameSession game)
	{
		this.game = game;
	}

	private GetAchievementRewardPacketRes Claim(object packet)
	{
		GetAchievementRewardPacketRes res = null;
		View.SendPacketToServer<GetAchievementRewardPacketRes>(packet, r => res = r, PacketType.GetAchievementRewardPacketRes, false);
		Assert.True(game.RunUntil(() => res != null), "no answer to " + packet.GetType().Name);
		return res;
	}

	private AchievementData Listed(int listType, long id)
	{
		GetAchievementListPacketRes res = null;
		View.SendPacketToServer<GetAchievementListPacketRes>(new GetAchievementListPacket { type = listType }, r => res = r, false);
		Assert.True(game.RunUntil(() => res != null), "no answer to GetAchievementListPacket");
		return res.achievementData.Find(x => x.id == id);
	}

	/// <summary>The achievement window's VIP tab: the row of the VIP level's daily reward.</summary>
	private static VIPScrollItem VipRow()
	{
		return AchievementView.Instance.GetComponentsInChildren<VIPScrollItem>().FirstOrDefault(x => x.titleText.text == "VIP");
	}

	// The row shows the bonus of the VIP level's daily reward; its button pays it, once a day.
	[Fact]
	public void TheVipDailyRewardIsPaidOnceADay()
	{
		Assert.True(game.LoggedIn);
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
		// The home page keeps the player's taps till its opening windows are done (ShowWindowsRoutine_End): a window
		// opened earlier is recorded on it and opened again (ViewManager.OpenRecordWindow).
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView home && home != before && HomepageManager.manager.CanClick()));
		AchievementSystemWindow.OpenByResources();
		// It opens on the daily tasks' tab.
		Assert.True(game.RunUntil(() => AchievementView.Instance != null && AchievementView.Instance.GetComponentsInChildren<AchievementScrollItem>().Any(x => x.progress.text != string.Empty)));
		AchievementView.Instance.SendAskVIPPacket();
		VipData vip = TeldatiaModuleManager.dataModule.LoadSourceData<VipData>().Single(x => x.vipLevel == TeldatiaModuleManager.dataModule.playerService.vipLevel);
		VipDailyRewardData reward = vip.dailyItem;
		Assert.True(game.RunUntil(() => VipRow() != null && VipRow().buttonFinish.activeSelf));
		Assert.Equal(vip.className, VipRow().progressValue.text);
		// The month and season cards' rows list their daily items (MonthlyCardDailyRewardData).
		System.Func<string, string[]> cardItems = title =>
		{
			VIPScrollItem card = AchievementView.Instance.GetComponentsInChildren<VIPScrollItem>().Single(x => x.titleText.text == title);
			return card.itemAmount.Where((x, i) => card.itemIcon[i].gameObject.activeSelf).Select(x => x.text).ToArray();
		};
		Assert.Equal(new[] { "100", "10000" }, cardItems("月卡"));
		Assert.Equal(new[] { "120", "20000" }, cardItems("季卡"));
		int money = Amount(reward.bonus_1.id);
		int diamonds = Amount(reward.bonus_2.id);

		GameSession.Tap(VipRow(), "buttonFinish");

		Assert.True(game.RunUntil(() => Amount(reward.bonus_1.id) == money + reward.bonusAmount_1));
		Assert.Equal(diamonds + reward.bonusAmount_2, Amount(reward.bonus_2.id));
		// Taken today: the row shows so, and the server refuses another claim.
		Assert.True(game.RunUntil(() => VipRow() != null && VipRow().finish.activeSelf && !VipRow().buttonFinish.activeSelf));
		Assert.Equal(-310204, Claim(new GetAchievementVipRewardPacket()).errorCode);
		Assert.Equal(money + reward.bonusAmount_1, Amount(reward.bonus_1.id));
	}

	// No card was paid for (the billing stand-in answers unpaid), so the month card reward is refused.
	[Fact]
	public void AMonthCardRewardWithoutAPaidCardIsRefused()
	{
		Assert.True(game.LoggedIn);
		GetAchievementRewardPacketRes res = Claim(new GetAchievementCardRewardPacket { id = 4000001 });

		Assert.Equal(-310201, res.errorCode);
		Assert.Empty(res.item.packs);
		Assert.Equal(0, Listed(4, 4000001).type);
	}

	// The VIP window sells the pack of the player's level for its price, once.
	[Fact]
	public void AVipPackIsBoughtOnceForItsPrice()
	{
		TeldatiaModuleManager.guiModule.ChangeViewToVIP();
		Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<IAPStoreVIPWindow>() != null));
		IVipService vipService = TeldatiaModuleManager.dataModule.vipService;
		VipRewardData pack = vipService.GetVipRewardData()[vipService.rewardVipLevel];
		int diamonds = Amount(Constants.ItemId.SHOP_COIN);
		int money = Amount(pack.item_1.id);

		GameSession.Tap(UnityEngine.Object.FindObjectOfType<IAPStoreVIPWindow>(), "buyButton");

		Assert.True(game.RunUntil(() => Amount(pack.item_1.id) == money + pack.itemAmount_1));
		Assert.Equal(diamonds - pack.sellPrice, Amount(Constants.ItemId.SHOP_COIN));
		int? errorCode = null;
		vipService.GetBuyVipReward((code, reward) => errorCode = code);
		Assert.True(game.RunUntil(() => errorCode != null));
		Assert.Equal(-310103, errorCode);
		Assert.Equal(diamonds - pack.sellPrice, Amount(Constants.ItemId.SHOP_COIN));
	}

	// Job 5's VIP daily mission (requireVIP, a daily list's second mission): its stage (MissionStage) uses a held
	// challenge ticket, one being enough, and with none asks a VIP player for the diamonds; the daily battle
	// (DailyBattlePacket, BattleType Challenge or ECoin) starts and takes the ticket, then the diamonds. The player
	// leaves each battle, so the daily list's progress stays as it was.
	[Fact]
	public void TheVipDailyMissionUsesAHeldChallengeTicketThenAsksForTheDiamonds()
	{
		MissionData mission = TeldatiaModuleManager.dataModule.LoadSourceData<MissionData>().Single(x => x.belong != null && x.belong.IsType_Daily() && x.requireVIP > 0);
		Assert.True(TeldatiaModuleManager.dataModule.playerService.vipLevel >= mission.requireVIP);
		TeldatiaModuleManager.dataModule.playerService.AP = 100;
		long ticket = Constants.ItemId.CHALLENGE_TICKET;
		TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(ticket, Amount(ticket));
		GameSession.Give(ticket, 1);
		int diamonds = Amount(Constants.ItemId.SHOP_COIN);

		PlayAndLeave(mission, "挑戰次數不足，是否使用1張挑戰券？");
		Assert.Equal(0, Amount(ticket));
		Assert.Equal(diamonds, Amount(Constants.ItemId.SHOP_COIN));

		PlayAndLeave(mission, "是否花費10鑽石重置挑戰次數？");
		Assert.Equal(diamonds - 10, Amount(Constants.ItemId.SHOP_COIN));
	}

	/// <summary>
	/// The daily view's row of the mission (a placeholder) and its stage (the prefab, as MissionStageView shows it), its battle button,
	/// the popup's confirm, then BattleAdjustSystem's team edit and battle button; the battle started, the player leaves it.
	/// </summary>
	private void PlayAndLeave(MissionData mission, string popup)
	{
		TeldatiaModuleManager.guiModule.ChangeViewToDailyMission();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is MissionDailyView));
		EngineLoop.RunFrames(30);
		MainMissionObject row = GameSession.Placeholder<MainMissionObject>();
		row.ShowMission(mission);
		row.SendMessage("OnClick");
		MissionStage stage = MissionTests.OpenStage<MissionDailyView>(game, () => { }, mission);

		GameSession.Tap(stage, "BattleButton");
		MessageWindow window = null;
		Assert.True(game.RunUntil(() => (window = Object.FindObjectOfType<MessageWindow>()) != null && window.shortMessage.text == popup));
		GameSession.Confirm(window);
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleAdjustSystem));
		EngineLoop.RunFrames(60);
		View adjust = ViewManager.Inst.CurrentView;
		GameSession.Tap(adjust, "editTeamButton");
		MissionTests.PickTeam(adjust.GetComponentInChildren<EditTeamUI>());
		GameSession.Tap(adjust, "battleButton");
		IBattleService battles = TeldatiaModuleManager.dataModule.battleService;
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleView && battles.battleId > 0, 1200));
		Assert.Equal(mission.id, battles.mMissionData.id);
		// The battle's loading overlay keeps the player's taps till the battle has loaded.
		game.RunUntil(() => ViewManager.Inst.CurrentView is View view && view.IsCurrentChildView(view));
		new GameObject("StageManager").AddComponent<StageManager>().SendLosePacket();
	}

	private static int Amount(long itemId)
	{
		return TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId).amount;
	}
}
