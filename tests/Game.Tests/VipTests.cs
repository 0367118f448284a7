using System.Linq;
using Packet;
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
		int money = Amount(reward.bonus_1.id);
		int diamonds = Amount(reward.bonus_2.id);

		VipRow().AskVIPReward();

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

		UnityEngine.Object.FindObjectOfType<IAPStoreVIPWindow>().OnBuyClick();

		Assert.True(game.RunUntil(() => Amount(pack.item_1.id) == money + pack.itemAmount_1));
		Assert.Equal(diamonds - pack.sellPrice, Amount(Constants.ItemId.SHOP_COIN));
		int? errorCode = null;
		vipService.GetBuyVipReward((code, reward) => errorCode = code);
		Assert.True(game.RunUntil(() => errorCode != null));
		Assert.Equal(-310103, errorCode);
		Assert.Equal(diamonds - pack.sellPrice, Amount(Constants.ItemId.SHOP_COIN));
	}

	private static int Amount(long itemId)
	{
		return TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId).amount;
	}
}
