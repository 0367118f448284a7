using System.Collections.Generic;
using System.Linq;
using Packet;
using Xunit;
using static Constants;
using static PackageSystemEnum;

// Value packages: when the money-god package's time is over and its goods are still on offer, PresentView asks for a
// new time window through PackageSystemService.SendPackageOpenTimePacket, which takes the finish time from the answer;
// the money-god kits, the weekly pack, the growing-up fund and the consumption return are bought and claimed through
// their windows or PackageSystemService; the level-up pack, paid with real money, stays unpaid.
[Collection("Game")]
public class PackageTests
{
	private readonly GameSession game;
	private readonly IPackageSystemService packageService;

	public PackageTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
		packageService = TeldatiaModuleManager.dataModule.packageSystemService;
	}

	private int OpenTime(long packageId)
	{
		int? errorCode = null;
		ValuePackage package = new ValuePackage { type = ValuePackage.ValuePackageType.GodofWealth, finishTime = -1, id = packageId };
		packageService.SendPackageOpenTimePacket(package, code => errorCode = code);
		Assert.True(game.RunUntil(() => errorCode.HasValue), "no answer to PackageOpenTimePacket");
		return errorCode.Value;
	}

	[Fact]
	public void TheOfferedMoneyGodPackageOpensAgainAndAnotherDoesNot()
	{
		long offered = packageService.getSmallMoneyGodGoodsPackageList();

		Assert.NotEqual(0, OpenTime(offered + 1));

		Assert.Equal(0, OpenTime(offered));
		Assert.False(packageService.getSmallMoneyGodPackageIsOver());
	}

	// A kit of the offered order gives its price back with a ratio of its pay-back ranges; another order's is refused.
	[Fact]
	public void AMoneyGodKitPaysBackWithARatioOfItsRanges()
	{
		SelectiveKitDiamondData kit = BuyMoneyGodKit(out List<Acquisition> items);
		Assert.InRange(packageService.ratioValue, kit.payBackRange.Min(x => x.rangeMin), kit.payBackRange.Max(x => x.rangeMax));
		Assert.Equal(kit.price + kit.price * packageService.ratioValue / 100, items.Single().packs.Single(x => x.itemId == ItemId.SHOP_COIN).amount);

		SelectiveKitDiamondData other = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitDiamondData>().First(x => x.order != kit.order);
		packageService.SendPackageBuyTypePacket(new ValuePackage { type = ValuePackage.ValuePackageType.GodofWealth, id = other.id }, null);
		Assert.True(game.RunUntil(() => ShownErrorCode() == "-310301"));
		Assert.Equal("目前沒有此禮包。", UnityEngine.Object.FindObjectOfType<MessageWindow>().longMessage.text);
	}

	// The home page's row of offers (PackageSystemBtnLogic, its opening windows closed) shows the live ones; the weekly pack's button opens it.
	[Fact]
	public void TheWeeklyPackGivesTodaysDayOnce()
	{
		HomepageView home = HomeTests.Home(game);
		var live = new (ePackageSystemType type, bool live)[] { (ePackageSystemType.WeeklyPackage_Type, true),
			(ePackageSystemType.SmallMoneyGodPackage_Type, !packageService.getSmallMoneyGodPackageIsOver() && packageService.getSmallMoneyGodGoodsPackageList() != 0),
			(ePackageSystemType.ConsumptionReturn_Type, packageService.GetConsumptionReturnStatus() != PackageSystemService.ConsumptionReturnStatus.isOver),
			(ePackageSystemType.LevelUpdatePackage_Type, !packageService.getLevelUpdatePackageIsOver()),
			(ePackageSystemType.GrowingUpPackage_Type, packageService.GrowUpPackageIsActivition()), (ePackageSystemType.Material_TypePackage_Type, !packageService.getMaterialPackageIsOver()) };
		Assert.Equal(live.Where(x => x.live).Select(x => x.type).OrderBy(x => x), home.GetComponentsInChildren<PackageSystemBtnInfo>().Select(x => x.PackageSystemType).OrderBy(x => x));
		GameSession.Tap(home, "WeeklyPackage");
		Assert.True(game.RunUntil(() => WeeklyPackageFrontView.IsShowing && UnityEngine.Object.FindObjectOfType<WeeklyPackageFrontView>() != null));
		WeeklyPackageFrontView view = UnityEngine.Object.FindObjectOfType<WeeklyPackageFrontView>();
		SelectiveKitWeeklyData day = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitWeeklyData>().First(x => x.id == packageService.GetWeeklyPackageData().id);
		Assert.Equal(0, day.day);
		int money = Amount(ItemId.MONEY);

		GameSession.Tap(view, "receiveButton");
		Assert.True(game.RunUntil(() => Amount(ItemId.MONEY) == money + day.amount));
		Assert.Equal(day.id + 1, packageService.GetWeeklyPackageData().id);

		// The next day has not come.
		GameSession.Tap(view, "receiveButton");
		Assert.True(game.RunUntil(() => ShownErrorCode() == "-310304"));
		Assert.Equal("尚未到領取時間。", UnityEngine.Object.FindObjectOfType<MessageWindow>().longMessage.text);
		Assert.Equal(money + day.amount, Amount(ItemId.MONEY));
		// Closed, the home page's pop-ups go on.
		GameSession.Tap(view, "CloseButton");
		Assert.True(game.RunUntil(() => !WeeklyPackageFrontView.IsShowing));
	}

	[Fact]
	public void TheGrowingUpFundIsBoughtOnceAndEachReachedLevelClaimedOnce()
	{
		GrowingUpFrontView.OpenByResources(true);
		Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<GrowingUpFrontView>() != null && packageService.GetGrowUpPackaeg().Count == 1));
		GrowingUpFrontView view = UnityEngine.Object.FindObjectOfType<GrowingUpFrontView>();
		SelectiveKitGrowingUpData[] levels = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitGrowingUpData>();
		int diamonds = Amount(ItemId.SHOP_COIN);

		GameSession.Tap(view, "buyButton");
		Assert.True(game.RunUntil(() => packageService.GetGrowUpPackaeg().Count == levels.Length + 1));
		diamonds -= (int)ParameterData.Find(ParameterEnum.GROWING_UP_DIAMOND_PRICE);
		Assert.Equal(diamonds, Amount(ItemId.SHOP_COIN));

		SelectiveKitGrowingUpData reached = levels.First(x => x.level <= TeldatiaModuleManager.dataModule.playerService.Level);
		GameSession.Tap(view.GetComponentsInChildren<GrowingUpListItem>().Single(x => x.index == reached.level), "receiveButton");
		Assert.True(game.RunUntil(() => Amount(ItemId.SHOP_COIN) == diamonds + reached.amount));

		packageService.SendGrowUpPackageReceivePacket(reached.level, null);
		Assert.True(game.RunUntil(() => ShownErrorCode() == "-310303"));
		Assert.Equal("已經領取過了。", UnityEngine.Object.FindObjectOfType<MessageWindow>().longMessage.text);
		SelectiveKitGrowingUpData notReached = levels.First(x => x.level > TeldatiaModuleManager.dataModule.playerService.Level);
		packageService.SendGrowUpPackageReceivePacket(notReached.level, null);
		Assert.True(game.RunUntil(() => ShownErrorCode() == "-310304"));
		Assert.Equal("尚未到領取時間。", UnityEngine.Object.FindObjectOfType<MessageWindow>().longMessage.text);
		Assert.Equal(diamonds + reached.amount, Amount(ItemId.SHOP_COIN));
	}

	// Diamonds spent in the return's days come back, a tenth of them, once its days are over.
	[Fact]
	public void TheConsumptionReturnPaysBackOnceItsDaysAreOver()
	{
		var timeModule = TeldatiaModuleManager.timeModule;
		Server.consumptionReturnStart = timeModule.ConvertToServerTime(timeModule.Now.AddDays(-5.5));
		BuyMoneyGodKit(out _);
		packageService.SendConsumptionReturnTypePacket(null);
		Assert.True(game.RunUntil(() => ShownErrorCode() == "-310304"));
		Assert.Equal("尚未到領取時間。", UnityEngine.Object.FindObjectOfType<MessageWindow>().longMessage.text);

		Server.consumptionReturnStart = timeModule.ConvertToServerTime(timeModule.Now.AddDays(-7));
		ConsumptionReturnFrontView.OpenByResources();
		Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<ConsumptionReturnFrontView>() != null
			&& packageService.GetConsumptionReturnStatus() == PackageSystemService.ConsumptionReturnStatus.timeUp));
		int payBack = System.Math.Min(10000, packageService.GetConsumptionReturnList().Where(x => x.id != 0).Sum(x => (int)(x.finishTime / 10)));
		Assert.True(payBack >= 30);
		int diamonds = Amount(ItemId.SHOP_COIN);

		GameSession.Tap(UnityEngine.Object.FindObjectOfType<ConsumptionReturnFrontView>(), "lastDayButton");
		Assert.True(game.RunUntil(() => Amount(ItemId.SHOP_COIN) == diamonds + payBack));

		// Nothing is left: the claim ends the return.
		bool ended = false;
		packageService.SendEndConsumptionReturnTypePacket(() => ended = true);
		Assert.True(game.RunUntil(() => ended));
		Assert.Equal(diamonds + payBack, Amount(ItemId.SHOP_COIN));
	}

	// A material the player looks up may bring its kit's offer (a chance in a hundred, SELECTIVE_KIT_MATERIAL_TRIGGER_CHANCE):
	// the package view shows its two kits; the cheaper one's button and the confirm buy it, its reward window's close
	// takes the price; the offer then ends, and the kit is refused.
	[Fact]
	public void AMaterialKitIsBoughtAndClaimedOnce()
	{
		ItemData material = TeldatiaModuleManager.dataModule.LoadSourceData<ItemData>().Single(x => x.kitGroup != null && x.kitGroup.Length > 0);
		Assert.True(game.RunUntil(() =>
		{
			if (!PresentView.IsShowing)
			{
				GetEquipMaterialHintWindow.OpenByResources(material);
			}
			return PresentView.IsShowing;
		}, 3000));
		PresentView view = null;
		Assert.True(game.RunUntil(() => (view = UnityEngine.Object.FindObjectOfType<PresentView>()) != null && !packageService.getMaterialPackageIsOver()));
		// Its talk reads the material kits' tip (SelectiveKitTipData of kit type 1).
		Assert.True(game.RunUntil(() => view.GetComponentsInChildren<UILabel>(true).First(x => x.name == "TalkText").text == "材料不夠用嗎？材料禮包一次幫你補齊喵！"));
		SelectiveKitMaterialData kit = material.kitGroup.OrderBy(x => x.price).First();
		int diamonds = Amount(kit.currencyItem.id);
		int held = Amount(material.id);

		GameSession.Tap(view, "Material03_LiftMateriaBtnBuy");
		GameSession.Tap(view, "Windows_BtnYes");
		RewardWindow reward = null;
		Assert.True(game.RunUntil(() => Amount(material.id) == held + kit.itemAmount && (reward = UnityEngine.Object.FindObjectOfType<RewardWindow>()) != null));
		GameSession.TapMask(reward);
		Assert.True(game.RunUntil(() => Amount(kit.currencyItem.id) == diamonds - kit.price));

		packageService.SendPackageBuyTypePacket(new ValuePackage { type = ValuePackage.ValuePackageType.Material, id = kit.id }, null);
		Assert.True(game.RunUntil(() => ShownErrorCode() == "-310301"));
		Assert.Equal("目前沒有此禮包。", UnityEngine.Object.FindObjectOfType<MessageWindow>().longMessage.text);
		Assert.Equal(held + kit.itemAmount, Amount(material.id));
	}

	// The level-up pack is offered, but a receipt the billing does not confirm buys nothing.
	[Fact]
	public void TheLevelUpPackStaysUnpaid()
	{
		SelectiveKitLevelData kit = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitLevelData>().First();
		Assert.Contains(kit.level, packageService.getLevelUpdateGoodsPackageList());
		int money = Amount(ItemId.MONEY);
		IapSdkModule iap = (IapSdkModule)TeldatiaModuleManager.iapSdkModule;

		iap.BuyOneProductForPackageSystem((int)kit.id, null);
		Assert.Equal(kit.id, iap.productForPackageID);
		iap.OnBuyOneProductSuccess("bm90IGEgcmVjZWlwdA==", "{}");

		game.RunUntil(() => false, 30);
		Assert.Contains(kit.level, packageService.getLevelUpdateGoodsPackageList());
		Assert.Equal(money, Amount(ItemId.MONEY));
	}

	private SelectiveKitDiamondData BuyMoneyGodKit(out List<Acquisition> items)
	{
		long order = packageService.getSmallMoneyGodGoodsPackageList();
		OpenTime(order);
		SelectiveKitDiamondData kit = packageService.getMoneyGodPackageData(order).First();
		List<Acquisition> bought = null;
		packageService.SendPackageBuyTypePacket(new ValuePackage { type = ValuePackage.ValuePackageType.GodofWealth, id = kit.id }, (code, x) => bought = x);
		Assert.True(game.RunUntil(() => bought != null));
		items = bought;
		return kit;
	}

	private static VirtualServer Server
	{
		get { return (VirtualServer)((NetworkModule)TeldatiaModuleManager.networkModule).network; }
	}

	private static string ShownErrorCode()
	{
		MessageWindow window = UnityEngine.Object.FindObjectOfType<MessageWindow>();
		return window == null || window.longErroeCodeText == null ? null : window.longErroeCodeText.text;
	}

	private static int Amount(long itemId)
	{
		Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId);
		return pack == null ? 0 : pack.amount;
	}
}
