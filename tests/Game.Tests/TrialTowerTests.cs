using System.Linq;
using Packet;
using Xunit;

// Job 24, Trial tower: TrialTowerView (opened by GUIModule.ChangeViewToTrialTower) shows the floor; the battle on it
// goes through TrialTowerService as the battle adjust and battle views call it (SendBattleStartPacket, then
// SendBattleEndPacket with the HP changes the battle view sets, which opens the view again); the view's reward
// button gives the floor reward (the tower mission's drops, trial coins among them, and silver) and its window's confirm climbs to the next
// floor; the search button searches the floors cleared, whose reward is taken once its time is up, the reset
// button starts the tower again and the store button opens the tower's store, which sells for trial coins (the view's buttons tapped), through
// NetworkModule to VirtualServer and back.
[Collection("Battle")]
public class TrialTowerTests
{
	private readonly GameSession game;

	public TrialTowerTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static TrialTowerService Tower
	{
		get { return (TrialTowerService)TeldatiaModuleManager.dataModule.trialService; }
	}

	/// <summary>A window the view opened, once it is there; its confirm is the player's next tap.</summary>
	private T Window<T>() where T : UnityEngine.Object
	{
		T window = null;
		Assert.True(game.RunUntil(() => (window = UnityEngine.Object.FindObjectOfType<T>()) != null));
		return window;
	}

	/// <summary>Waits out the view's half-second lock on its buttons.</summary>
	private void Wait()
	{
		game.RunUntil(() => false, 20);
	}

	/// <summary>Wins the floor as the battle adjust and battle views do; the view opened again after it.</summary>
	private TrialTowerView Win(int floor)
	{
		TrialTowerService.FloorEnemyInfo enemy = null;
		Tower.GetLevelEnemyInfo(floor, x => enemy = x);
		Assert.True(game.RunUntil(() => enemy != null));
		// The floor stays as the battle adjust reads it.
		Assert.NotNull(Tower.EnemyEquips);
		Tower.SetupAttackTeam(TeldatiaModuleManager.dataModule.partnerService.partners.Take(3).Select(x => x.id).ToArray());
		Assert.Equal(0, game.Call(cb => Tower.SendBattleStartPacket(new System.Collections.Generic.List<long>(), cb)));
		// The battle's loading overlay keeps the player's taps till the battle view has loaded (its load ends with OpenHome),
		// unless its load stopped on the way.
		game.RunUntil(() => ViewManager.Inst.CurrentView is BattleView battle && battle.IsCurrentChildView(battle));
		// The battle view reports the fight as HP changes: every guard of the floor loses all of its HP.
		Tower.SetupBattleEndAttackHp(new PartnerHP[0]);
		Tower.SetupBattleEndDefendHp(enemy.defenders.Select((x, i) => new PartnerHP { partnerId = x.id, HP = -enemy.hps[i] }).ToArray());
		TrialTowerView view = TrialTowerView.Inst;
		Tower.SendBattleEndPacket(true);
		Assert.True(game.RunUntil(() => TrialTowerView.Inst != null && TrialTowerView.Inst != view && Tower.IsCanGetReward()));
		return TrialTowerView.Inst;
	}

	[Fact]
	public void AFloorWonGivesItsRewardOnceThenTheTowerIsSearchedAndReset()
	{
		// VirtualServer keeps the tower in PlayerPrefs between runs and reads it on the first tower request;
		// without its floor it starts a new tower, so that every run climbs from the same floor.
		UnityEngine.PlayerPrefs.DeleteKey("virtual_server_trial_tower_floor");
		TeldatiaModuleManager.guiModule.ChangeViewToTrialTower();
		Assert.True(game.RunUntil(() => TrialTowerView.Inst != null && TrialTowerView.Inst.FloorNumber.text == "1"));
		Assert.True(Tower.IsCanFightClick());
		// The tutorial button shows the tutorial, whose close button hides it.
		GameSession.Tap(TrialTowerView.Inst, "TutorialCloseButton");
		Assert.False(TrialTowerView.Inst.TutorialWindow.activeSelf);
		Wait();
		GameSession.Tap(TrialTowerView.Inst, "TuturialButton");
		Assert.True(TrialTowerView.Inst.TutorialWindow.activeSelf);
		GameSession.Tap(TrialTowerView.Inst, "TutorialCloseButton");
		// The floor owner's icon shows his card.
		Wait();
		GameSession.Tap(TrialTowerView.Inst, "EnemyIconButton");
		string owner = Tower.FloorInfo.nickName;
		Assert.True(game.RunUntil(() => Window<FriendInfoWindow>().GetComponentsInChildren<UILabel>().Any(x => x.text == owner)));
		Assert.NotEmpty(owner);
		FriendInfoWindow.Close();

		// A reward asked for before the floor is passed is refused.
		Assert.Equal(-170002, game.Call(cb => Tower.GetBattleReward(cb)));
		TrialTowerView view = Win(1);

		Wait();
		GameSession.Tap(view, "RewardButton");
		PackageWindow reward = Window<PackageWindow>();
		// The tower mission's drops once for each step of the floor's reward type, and its silver for each floor.
		Assert.Contains(Tower.RewardPackage.acquisition.packs, x => x.itemId == Constants.ItemId.MONEY && x.amount == 100);
		Assert.Contains(Tower.RewardPackage.acquisition.packs, x => x.itemId == 1700000003 && x.amount == 10);
		Assert.Contains(Tower.RewardPackage.acquisition.packs, x => x.itemId == Constants.ItemId.TRIAL_COIN && x.amount == 10);
		Assert.Equal(-170003, game.Call(cb => Tower.GetBattleReward(cb)));
		Assert.True(game.RunUntil(() => reward.GetComponentsInChildren<UIButton>().Any(x => x.name == "confirmButton" && x.isEnabled)));
		// Its double toggle, then the confirm's question, gives its trial coins again for diamonds (GetDoubleRewardPacket).
		GameSession.Give(Constants.ItemId.SHOP_COIN, 50);
		int diamonds = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.SHOP_COIN).amount;
		int drops = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.TRIAL_COIN).amount;
		reward.GetComponentsInChildren<UIToggle>().Single().SendMessage("OnClick");
		GameSession.Tap(reward, "confirmButton");
		GameSession.Confirm(Window<MessageWindow>());
		Assert.True(game.RunUntil(() => TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.TRIAL_COIN).amount == drops + 10));
		Assert.Equal(diamonds - 50, TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.SHOP_COIN).amount);
		// The store below counts the coins without the doubled ones.
		TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(Constants.ItemId.TRIAL_COIN, 10);
		Assert.True(game.RunUntil(() => view.FloorNumber.text == "2"));
		Assert.True(Tower.IsCanFightClick());
		view = Win(2);
		Wait();
		GameSession.Tap(view, "RewardButton");
		Assert.True(game.RunUntil(() => (reward = Window<PackageWindow>()).GetComponentsInChildren<UIButton>().Any(x => x.name == "confirmButton" && x.isEnabled)));
		GameSession.Tap(reward, "confirmButton");
		Assert.True(game.RunUntil(() => view.FloorNumber.text == "3"));

		// The search of the floors cleared: their rewards once its time is up.
		Wait();
		GameSession.Tap(view, "StartSerachButton");
		Assert.Equal("是否探索已通過的第1～2層？", Window<MessageWindow>().shortMessage.text);
		GameSession.Confirm(Window<MessageWindow>());
		Assert.True(game.RunUntil(() => Tower.IsSearching()));
		int money = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.MONEY).amount;
		game.Later(3, () =>
		{
			Assert.True(game.RunUntil(() => Tower.IsSearchFinished()));
			Wait();
			GameSession.Tap(view, "RewardButton");
			ExploreDoubleWindow explore = Window<ExploreDoubleWindow>();
			Assert.True(game.RunUntil(() => explore.GetComponentsInChildren<UIButton>().Any(x => x.name == "confirmButton" && x.isEnabled)));
			// No experience is won: its row, the exp count among it, is hidden.
			Assert.DoesNotContain(explore.GetComponentsInChildren<UILabel>(), x => x.text == "x-1");
			// The day's doubles (VIP 10: 2) less the floor reward's (1 of 2 left): a floor's double toggle turns them to 0, the
			// next floor's tick past them is undone, and the confirm's question gives the first floor's trial coins again for
			// diamonds (GetDoubleRewardPacket).
			GameSession.Give(Constants.ItemId.SHOP_COIN, 50);
			diamonds = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.SHOP_COIN).amount;
			drops = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.TRIAL_COIN).amount;
			UIToggle[] doubles = explore.GetComponentsInChildren<UIToggle>().Where(x => x.name == "doubleToggle").ToArray();
			Assert.Equal(2, explore.GetComponentsInChildren<UILabel>().Count(x => x.text == "([FFFB62]1[-]/2)"));
			doubles[0].SendMessage("OnClick");
			Assert.Equal(2, explore.GetComponentsInChildren<UILabel>().Count(x => x.text == "([FF0000]0[-]/2)"));
			doubles[1].SendMessage("OnClick");
			Assert.False(doubles[1].value);
			GameSession.Tap(explore, "confirmButton");
			GameSession.Confirm(Window<MessageWindow>());
			Assert.True(game.RunUntil(() => TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.SHOP_COIN).amount == diamonds - 50));
			Assert.Equal(drops + 10, TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.TRIAL_COIN).amount);
			// The store below counts the coins without the doubled ones and the second floor's.
			TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(Constants.ItemId.TRIAL_COIN, 30);
			Assert.True(game.RunUntil(() => Tower.IsGetSearchRewardFinished()));
			Assert.Equal(new[] { "第1層", "第2層" }, Tower.SearchRewardTitles);
		});
		Assert.True(TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.MONEY).amount > money);

		// The reset starts the tower again at its first floor, once a day.
		Wait();
		GameSession.Tap(view, "ResetButton");
		Assert.True(game.RunUntil(() => view.FloorNumber.text == "1"));
		Assert.False(Tower.IsCanReset());

		// The store button opens the trial tower's store, whose goods sell for trial coins, which the floor's and the search's
		// rewards gave: the dearer goods are refused with too few, the cheaper bought with them.
		Wait();
		GameSession.Tap(view, "StoreButton");
		Store store = null;
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is StoreSystem && (store = TeldatiaModuleManager.dataModule.storeService.GetStore(Store.StoreType.TrialTower)) != null
			&& ViewManager.Inst.CurrentView.GetComponentsInChildren<StoreGoodsObject>().Length == 2, 1200));
		var list = TeldatiaModuleManager.dataModule.storeService.GetGoodsPacket(store).storeGoodsList;
		StoreGoods goods = list[0];
		Assert.Equal(Constants.ItemId.TRIAL_COIN, goods.useMoney);
		int coins = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.TRIAL_COIN).amount;
		Assert.InRange(coins, goods.sellPrice, list[1].sellPrice - 1);
		int held = TeldatiaModuleManager.dataModule.bagService.FindByItemId(goods.itemId).amount;
		GameSession.Tap(ViewManager.Inst.CurrentView.GetComponentsInChildren<StoreGoodsObject>()[1], "buyButton");
		Assert.Equal("貨幣不足。", Window<MessageWindow>().shortMessage.text);
		GameSession.Confirm(Window<MessageWindow>());
		GameSession.Tap(ViewManager.Inst.CurrentView.GetComponentsInChildren<StoreGoodsObject>()[0], "buyButton");
		GameSession.Tap(Window<CostWindow>(), "ConfirmButton");
		Assert.True(game.RunUntil(() => TeldatiaModuleManager.dataModule.bagService.FindByItemId(goods.itemId).amount == held + goods.amount));
		Assert.Equal(coins - goods.sellPrice, TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.TRIAL_COIN).amount);
	}
}
