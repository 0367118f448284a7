using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;
using Xunit;

// Job 27, Mine: no call of the game opens MineSystem (no view id, window or button names it), so the test loads
// its prefab's placeholder, as AssetModule gives one, and taps its buttons (PrefabScripts): the guard pane's mine row
// starts a dig and takes its reward once its time is up, a friend chosen in MineGuarderInfoWindow guards the mine;
// the explore pane finds a rival's guarded mine, whose rob button opens the guarder's team pane; its robbing battle
// (which no button starts yet: MineExploreTeamPane.OnClick_RobButton) goes through MineService, then the mine is
// robbed freely; the diary button's window lists both robberies. Against VirtualServer.Mine.
[Collection("Game")]
public class MineTests
{
	private readonly GameSession game;

	public MineTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static MineService Service
	{
		get { return (MineService)TeldatiaModuleManager.dataModule.mineService; }
	}

	private static int Amount(long itemId)
	{
		return TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId).amount;
	}

	private void Run(IEnumerator routine)
	{
		bool done = false;
		ViewManager.Inst.StartCoroutine(Then(routine, () => done = true));
		Assert.True(game.RunUntil(() => done));
	}

	private static IEnumerator Then(IEnumerator routine, System.Action done)
	{
		yield return ViewManager.Inst.StartCoroutine(routine);
		done();
	}

	/// <summary>What a label of a row or pane (the blank child named as its field) shows.</summary>
	private static string Label(Component row, string field)
	{
		return row.GetComponentsInChildren<UILabel>(true).First(x => x.name == field).text;
	}

	/// <summary>The guard pane's new row of the player's first mine, once the pane has loaded the mines.</summary>
	private MineGuardObject GuardRow(MineSystem system, MineGuardObject previous)
	{
		GameSession.Tap(system, "GuardButton");
		TeldatiaWrapContent scroll = system.GetComponentInChildren<MineGuardPane>(true).GetComponentInChildren<TeldatiaWrapContent>(true);
		Assert.True(game.RunUntil(() => scroll.GetItemList().Count == 1 && scroll.GetItemList()[0] != previous));
		game.RunUntil(() => false, 2);
		return (MineGuardObject)scroll.GetItemList()[0];
	}

	/// <summary>The mine a guard row shows, by the serial at the end of its name.</summary>
	private static Mine Shown(MineGuardObject row)
	{
		string name = Label(row, "mineNameText");
		return Service.GetMineListData().Single(x => name.EndsWith(x.mineSerial.ToString().PadLeft(3, '0')));
	}

	[Fact]
	public void AMineIsDugGuardedAndARivalsMineRobbedFromTheMineScreen()
	{
		MineSystem system = null;
		ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(typeof(MineSystem).Name, prefab => system = CreateUtils.CreateByPrefab<MineSystem>(prefab, ViewManager.Inst.CurrentView.transform, true)));
		Assert.True(game.RunUntil(() => system != null));
		MineGuardObject row = GuardRow(system, null);
		Assert.Equal(MineSystem.MinePage.MineGuardPane, MineSystem.GetMinePage());
		Mine mine = Shown(row);
		long paid = mine.type == (int)AngelEyeService.AngelEyeGridType.Mine_Money ? Constants.ItemId.MONEY : Constants.ItemId.SHOP_COIN;

		GameSession.Tap(row, "startButton");
		Assert.True(game.RunUntil(() => Service.GetMine(mine.mineId).finishTime > 0));
		int output = Service.GetMine(mine.mineId).output;
		Assert.True(output > 0);
		// A digging mine can't be started again, nor its reward taken before its time (its finish button shows then).
		int before = Amount(paid);
		Run(Service.StartMining(mine.mineId));
		Assert.False(Service.GetResponse());
		Assert.False(row.GetComponentsInChildren<UIButton>(true).Any(x => x.name == "finishButton" && x.gameObject.activeSelf));
		Run(Service.GetMineReward(mine.mineId, null));
		Assert.False(Service.GetResponse());
		Assert.Equal(before, Amount(paid));

		int minutes = (int)ParameterData.Find(ParameterEnum.ANGEL_EYE_TREASURE_SPEND_TIME) + 1;
		game.Later(minutes, () =>
		{
			GameSession.Tap(row, "finishButton");
			Assert.True(game.RunUntil(() => Amount(paid) == before + output));
			// Taken once: a second claim pays nothing.
			Run(Service.GetMineReward(mine.mineId, null));
			Assert.False(Service.GetResponse());
		});

		// A player who invited this one becomes a friend, who is listed to guard the mine.
		var server = (VirtualServer)((NetworkModule)TeldatiaModuleManager.networkModule).network;
		server.friendInvitations.Add(new Friend { id = 7301, name = "Guard", partnerId = TeldatiaModuleManager.dataModule.partnerService.partners.First().id });
		Assert.Equal(0, game.Send<ConfirmInvitePacketRes>(new ConfirmInvitePacket { id = 7301, type = 1 }).errorCode);
		row = GuardRow(system, row);
		mine = Shown(row);
		GameSession.Tap(row, "LeftGuarderSelector");
		MineGuarderInfoWindow window = null;
		MineGuarderInfoObject guard = null;
		Assert.True(game.RunUntil(() => (window = Object.FindObjectOfType<MineGuarderInfoWindow>()) != null
			&& (guard = window.GetComponentsInChildren<MineGuarderInfoObject>().FirstOrDefault(x => x.GetComponentsInChildren<UILabel>(true).Any(l => l.name == "guarderNameText" && l.text == "Guard"))) != null));
		guard.GetComponent<UIToggle>().SendMessage("OnClick");
		GameSession.Tap(window, "confirmButton");
		Assert.True(game.RunUntil(() => Service.GetMine(mine.mineId).guarders.Any(x => x.locate == (int)Constants.MINE_GUARDER_LOCATE.Left && x.name == "Guard")));
		// The guarder's leader shows in the row; its tap shows the guard team pane.
		GameSession.Tap(row, "LeftGuarder");
		Assert.Equal(MineSystem.MinePage.MineGuardTeamPane, MineSystem.GetMinePage());
		// Only a friend guards.
		Run(Service.SelectGuarder(mine.mineId, (int)Constants.MINE_GUARDER_LOCATE.Right, 9999));
		Assert.False(Service.GetResponse());

		// The explore finds a rival's mine, guarded, for its tickets: its rob button opens the guarder's team pane, and
		// no battle result is taken before a battle.
		GameSession.Tap(system, "ExploreButton");
		MineExploreObject explore = system.GetComponentInChildren<MineExploreObject>(true);
		Assert.True(game.RunUntil(() => Label(explore, "mineNameText") == "尚未發現寶藏坑"));
		long ticket = Constants.ItemId.EXPAND_TICKET;
		int tickets = Amount(ticket), cost = Service.GetExploreCost();
		Assert.True(cost > 0);
		GameSession.Tap(explore, "exploreButton");
		Assert.True(game.RunUntil(() => Service.GetRobMine() != null && Label(explore, "mineNameText").Contains(Service.GetRobMine().exploerMineOwnerName)));
		Assert.Equal(tickets - cost, Amount(ticket));
		Mine rival = Service.GetRobMine();
		// The row of the mine found shows its rob and explore-again buttons, the robs left and its guarder's leader.
		Assert.True(explore.GetComponentsInChildren<Transform>(true).Where(x => x.name == "robButton" || x.name == "exploreAgainButton").All(x => x.gameObject.activeSelf));
		Assert.Equal(string.Format("剩餘搶奪次數 ({0}/2)", 2 - Service.GetRobbedTimes()), Label(explore, "remainRobCountText"));
		Assert.Contains(explore.GetComponentsInChildren<MineGuarderLeaderObject>(), x => Label(x, "guarderNameText") == rival.guarders.First().name);
		GameSession.Tap(explore, "robButton");
		Assert.Equal(MineSystem.MinePage.MineExploreTeamPane, MineSystem.GetMinePage());
		Run(Service.RobBattleFinish(new List<PartnerHP>(), new List<PartnerHP>()));
		Assert.False(Service.GetResponse());
		List<PartnerHP> guarder = Service.GetRobGuarderHpList(0);
		List<long> team = TeldatiaModuleManager.dataModule.partnerService.partners.Take(3).Select(x => x.id).ToList();
		// Without tickets, the robbing battle and an explore are refused, by the client and by the server.
		tickets = Amount(ticket);
		TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(ticket, tickets);
		Run(Service.StartRobBattle(team, new List<long>()));
		Assert.False(Service.GetResponse());
		var rob = new AngelEyeRobMineBattlePacket { attackGuarderLocate = 0 };
		rob.partnerIds.AddRange(team);
		Assert.Equal(-192708, game.Send<AngelEyeRobMineBattlePacketRes>(rob).errorCode);
		Assert.Equal(-192708, game.Send<AngelEyeExploreMinePacketRes>(new AngelEyeExploreMinePacket()).errorCode);
		// With them, the robbing battle takes its ticket.
		GameSession.Give(ticket, tickets);
		Run(Service.StartRobBattle(team, new List<long>()));
		Assert.True(Service.GetResponse());
		Assert.Equal(tickets - Service.GetRobCost(), Amount(ticket));
		Run(Service.RobBattleFinish(new List<PartnerHP>(), guarder.Select(x => new PartnerHP { partnerId = x.partnerId, HP = -x.HP }).ToList()));
		Assert.True(Service.GetResponse());

		// The guarder beaten, the mine is robbed freely, once.
		GameSession.Tap(system, "ExploreButton");
		Assert.True(game.RunUntil(() => Service.IsRobFree()));
		long loot = rival.type == (int)AngelEyeService.AngelEyeGridType.Mine_Money ? Constants.ItemId.MONEY : Constants.ItemId.SHOP_COIN;
		before = Amount(loot);
		GameSession.Tap(explore, "robButton");
		Assert.True(game.RunUntil(() => Amount(loot) > before));
		Run(Service.GetRobMineData());
		Assert.Null(Service.GetRobMine());

		// The diary button's window lists the two robberies of the rival's mine: the robbing battle and the free one.
		GameSession.Tap(system, "mineDiaryButton");
		MineDiaryWindow diary = null;
		Assert.True(game.RunUntil(() => (diary = Object.FindObjectOfType<MineDiaryWindow>()) != null
			&& diary.GetComponentsInChildren<MineDiaryObject>().Count(x => Label(x, "messageText").Contains(rival.exploerMineOwnerName)) == 2));
		Object.Destroy(system.gameObject);
	}
}
