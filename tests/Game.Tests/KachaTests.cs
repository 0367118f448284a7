using System;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;
using Xunit;
using static Constants;

/// <summary>
/// The kacha (job 13): KachaSystem lists the machines, and a machine's single and ten buttons draw after their
/// confirm window, against the in-process server.
/// </summary>
[Collection("Game")]
public class KachaTests
{
	private const string Single = "singleKachaButton", Ten = "tenKachaButton";
	private readonly GameSession game;

	public KachaTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	// The one test that draws from the diamond machines, so their free draws of the day are still due.
	[Fact]
	public void TheButtonsDrawSingleAndTenOfPartnersAndEquipment()
	{
		OpenKacha();
		IPartnerService partners = TeldatiaModuleManager.dataModule.partnerService;
		KachaObject partnerMachine = Machine(KachaPlayerPrefs.KachaType.ShopCoinBase, out KachaDetail partnerDetail);
		Assert.True(partnerMachine.IsFreeKachaTime());

		Draw(partnerMachine, Single);
		Assert.False(partnerMachine.IsFreeKachaTime());
		// The single draw spends the best star ticket the player has, and draws a partner of the ticket's stars or more:
		// three or more draws of three stars come from its two partners of three stars, so one comes again, as its slices.
		long threeStarTicket = ParameterData.Find(ParameterEnum.TICKET_ID_THREE_STAR_GASHAPON);
		GameSession.Give(threeStarTicket, 3);
		PartnerData[] threeStars = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>().Where(x => x.initialRank == 3).ToArray();
		int owned = threeStars.Count(x => partners.GetMyPartnerByID(x.id) != null), slices = threeStars.Sum(x => Amount(x.sliceItem.id)), draws = 0;
		for (; Amount(threeStarTicket) > 0; draws++)
		{
			Assert.Equal(3, DrawPartner(partnerMachine, Single).initialRank);
		}
		int drawnNew = threeStars.Count(x => partners.GetMyPartnerByID(x.id) != null) - owned;
		Assert.Equal(slices + 30 * (draws - drawnNew), threeStars.Sum(x => Amount(x.sliceItem.id)));
		long twoStarTicket = ParameterData.Find(ParameterEnum.TICKET_ID_TWO_STAR_GASHAPON);
		GameSession.Give(twoStarTicket, 2);
		int tickets = Amount(twoStarTicket);
		Assert.True(DrawPartner(partnerMachine, Single).initialRank >= 2);
		Assert.True(DrawPartner(partnerMachine, Single).initialRank >= 2);
		Assert.Equal(tickets - 2, Amount(twoStarTicket));

		GameSession.Give(ItemId.SHOP_COIN, partnerDetail.tenCost);
		int diamonds = Amount(ItemId.SHOP_COIN);
		// The ten draw shows its ten results in turn, then their summary.
		Assert.Equal(11, Draw(partnerMachine, Ten).Count);
		Assert.Equal(diamonds - partnerDetail.tenCost, Amount(ItemId.SHOP_COIN));

		KachaObject equipMachine = Machine(KachaPlayerPrefs.KachaType.EquipBase, out KachaDetail equipDetail);
		IEquipService equipment = TeldatiaModuleManager.dataModule.equipService;
		int pieces = equipment.Equipments.Count;
		Assert.Single(Draw(equipMachine, Single));
		Assert.Equal(pieces + 1, equipment.Equipments.Count);
		GameSession.Give(ItemId.SHOP_COIN, equipDetail.tenCost);
		diamonds = Amount(ItemId.SHOP_COIN);
		Assert.Equal(11, Draw(equipMachine, Ten).Count);
		Assert.Equal(diamonds - equipDetail.tenCost, Amount(ItemId.SHOP_COIN));
		Assert.Equal(pieces + 11, equipment.Equipments.Count);
	}

	// The friendship ten draws as many as the points pay for; a draw without the points for it opens the guide to
	// them, and nothing is drawn or taken.
	[Fact]
	public void AFriendshipDrawWithoutEnoughPointsOpensTheGuideAndTakesNothing()
	{
		OpenKacha();
		KachaObject machine = Machine(KachaPlayerPrefs.KachaType.FriendBase, out KachaDetail detail);
		int points = Amount(ItemId.FRIEND_POINT);
		Draw(machine, Ten);
		points %= detail.singleCost;
		Assert.Equal(points, Amount(ItemId.FRIEND_POINT));

		Tap(machine, Single);

		Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<GuideWindow>() != null));
		Assert.Contains(UnityEngine.Object.FindObjectOfType<GuideWindow>().GetComponentsInChildren<UILabel>(), x => x.text == "友情點不足，是否前往取得友情點？");
		Assert.Equal(points, Amount(ItemId.FRIEND_POINT));
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<KachaAnim>(), x => x.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TheDrawHistoryListsTheDraws()
	{
		OpenKacha();
		KachaObject machine = Machine(KachaPlayerPrefs.KachaType.FriendBase, out KachaDetail detail);
		GameSession.Give(ItemId.FRIEND_POINT, detail.singleCost);
		Draw(machine, Single);
		// The machines' scroll buttons centre their machine.
		foreach (var (button, type) in new[] { ("equipKachaScrollButton", KachaPlayerPrefs.KachaType.EquipBase), ("normalKachaScrollButton", KachaPlayerPrefs.KachaType.ShopCoinBase), ("friendlyKachaScrollButton", KachaPlayerPrefs.KachaType.FriendBase) })
		{
			GameSession.Tap(KachaSystem.Inst, button);
			Assert.Same(Machine(type, out _).gameObject, KachaSystem.Inst.kachaListController.uiCenterOnChild.centeredObject);
		}

		GameSession.Tap(KachaSystem.Inst, "KachaCourseButton");

		KachaCourseWindow window = UnityEngine.Object.FindObjectOfType<KachaCourseWindow>();
		Assert.True(game.RunUntil(() => window.GetComponentsInChildren<SingleKachaCourseUI>().Length > 0));
	}

	// A machine may show a holy treasure (an item of the HOLY_TREASURE type among the equipment it shows); with no
	// machine showing partners, the treasure is shown on one of the player's own partners, and the kacha still loads.
	[Fact]
	public void AHolyTreasureShownWithNoShowcasePartnersStillLoadsTheKacha()
	{
		OpenKacha();
		List<KachaDetail> list = TeldatiaModuleManager.dataModule.kachaService.GetKachaList();
		string[] partners = list.Select(x => x.showPartners).ToArray(), equipment = list.Select(x => x.equipToShow).ToArray();
		long holy = TeldatiaModuleManager.dataModule.LoadSourceData<ItemData>().First(x => x.type == (int)Constants.ItemType.HOLY_TREASURE).id;
		list.ForEach(x => x.showPartners = string.Empty);
		list.Find(x => x.kachaType == (int)KachaPlayerPrefs.KachaType.EquipBase).equipToShow = holy.ToString();
		try
		{
			TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView, 1200));
			OpenKacha();
			// Its loading goes on to the church, where the draws play.
			Assert.True(game.RunUntil(() => KachaSystem.Inst.GetChurch() != null, 1200));
		}
		finally
		{
			for (int i = 0; i < list.Count; i++)
			{
				list[i].showPartners = partners[i];
				list[i].equipToShow = equipment[i];
			}
			// Left for the home page, so the next test opens the kacha on its own machines.
			TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView, 1200));
		}
	}

	/// <summary>A draw of one partner: the partner the player gained, or whose slices came.</summary>
	// The partner machine's detail button lists its partners (KachaDetailWindow); its showcase's detail button opens
	// KachaPartnerDetailWindow on the partner shown, with its first skill's name and text (level 1, 150% times its
	// first talent's 100%), and its own talent's buff.
	[Fact]
	public void TheDetailButtonsListTheMachinesPartnersAndShowThePartnersFirstSkill()
	{
		OpenKacha();
		KachaObjectShopCoinType showcase = Machine(KachaPlayerPrefs.KachaType.ShopCoinBase, out KachaDetail machine).GetComponentInChildren<KachaObjectShopCoinType>(true);
		GameSession.Tap(showcase, "KachaDetailButton");
		Assert.True(game.RunUntil(() => KachaSystem.Inst.KachaDetailWindow.GetComponentsInChildren<KachaDetailItemObject>().Length == machine.AllPartnerDatas().Count));
		KachaSystem.Inst.KachaDetailWindow.OnClose();
		GameSession.Tap(showcase, "PartnerDetailButton");
		KachaPartnerDetailWindow window = null;
		Assert.True(game.RunUntil(() => (window = UnityEngine.Object.FindObjectOfType<KachaPartnerDetailWindow>()) != null));
		Func<string, string> text = name => window.GetComponentsInChildren<UILabel>(true).First(x => x.name == name).text;
		Assert.Equal(new[] { "烈風斬 Lv.1", "對敵人造成150%傷害" }, new[] { text("skillTitleText"), text("skillDescText") });
		Assert.Equal(new[] { "堅毅", "生命低於30%時，防禦力提升" }, new[] { text("buffNameText"), text("buffDescText") });
		GameSession.Tap(window, "CloseButton");
	}

	private PartnerData DrawPartner(KachaObject machine, string button)
	{
		IPartnerService partners = TeldatiaModuleManager.dataModule.partnerService;
		PartnerData[] all = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>();
		Func<PartnerData, int> held = x => partners.GetMyPartnerByID(x.id) == null ? -1 : Amount(x.sliceItem.id);
		var before = all.ToDictionary(x => x.id, held);
		string[] shown = Draw(machine, button).ToArray();
		PartnerData drawn = all.Single(x => held(x) != before[x.id]);
		// Its result pane names the partner, or its slices when it came again.
		Assert.Equal(new[] { before[drawn.id] < 0 ? drawn.name : drawn.sliceItem.name }, shown);
		return drawn;
	}

	/// <summary>A tap on the machine's button, then on its confirm window (a cost window, or a message one for a free draw).</summary>
	private void Tap(KachaObject machine, string button)
	{
		// A button waits for the last draw's tap to be over.
		Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<CostWindow>() == null && UnityEngine.Object.FindObjectOfType<MessageWindow>() == null));
		Assert.True(game.RunUntil(() =>
		{
			// The button of the machine's shown pane (the diamond one, or the friendship one).
			GameSession.Tap(machine.GetComponentInChildren<KachaObjectBase>(), button);
			return UnityEngine.Object.FindObjectOfType<CostWindow>() != null || UnityEngine.Object.FindObjectOfType<MessageWindow>() != null;
		}));
		CostWindow cost = UnityEngine.Object.FindObjectOfType<CostWindow>();
		if (cost != null)
		{
			GameSession.Tap(cost, "ConfirmButton");
		}
		else
		{
			Assert.Equal("確定要使用免費召喚嗎？", UnityEngine.Object.FindObjectOfType<MessageWindow>().shortMessage.text);
			GameSession.Confirm(UnityEngine.Object.FindObjectOfType<MessageWindow>());
		}
	}

	/// <summary>
	/// A draw through the button: the church's start shows an egg a result, then each result's pane comes with its
	/// reveal and a tap on the screen goes on, to the ten draws' summary ("") and back to the menu. The panes shown.
	/// </summary>
	private List<string> Draw(KachaObject machine, string button)
	{
		Tap(machine, button);
		KachaAnim anim = KachaSystem.Inst.GetKachaAnim();
		int eggs = 0;
		Assert.True(game.RunUntil(() => (eggs = KachaSystem.Inst.GetChurch().eggParent.Count(x => x.childCount == 1 && x.GetChild(0).gameObject.activeSelf)) > 0));
		List<string> shown = new List<string>();
		while (anim.gameObject.activeInHierarchy)
		{
			string pane = null;
			Assert.True(game.RunUntil(() => (pane = Shown()) != null || Appraisal() != null));
			// A draw of a partner of three stars or more ends on the game's request for a rating (till the player
			// rates it, or puts it off for the day); the player puts it off.
			if (pane == null)
			{
				GameSession.Cancel(Appraisal());
				continue;
			}
			shown.Add(pane);
			GameSession.Tap(anim, "FullScreenButton");
		}
		Assert.Equal(eggs, shown.Count(x => x != ""));
		Assert.Equal(shown.Count > 1, shown.Last() == "");
		return shown;
	}

	/// <summary>The game's request for a rating, if shown.</summary>
	private static MessageWindow Appraisal()
	{
		string title = TeldatiaModuleManager.dataModule.GetGameText("APPRAISAL_TITLE");
		return UnityEngine.Object.FindObjectsOfType<MessageWindow>().FirstOrDefault(x => x.shortTitle.text == title || x.longTitle.text == title);
	}

	/// <summary>The name on the result pane whose touch tip shows (a partner's, an item's), "" on the summary's, else null.</summary>
	private static string Shown()
	{
		Func<MonoBehaviour, string, UILabel> label = (pane, name) => pane.GetComponentsInChildren<UILabel>(true).First(x => x.name == name);
		MonoBehaviour shown = UnityEngine.Object.FindObjectsOfType<KachaPartnerResult>().Concat<MonoBehaviour>(UnityEngine.Object.FindObjectsOfType<KachaItemResult>())
			.Concat(UnityEngine.Object.FindObjectsOfType<KachaResultPane>()).FirstOrDefault(x => label(x, "touchTipText").enabled);
		return shown == null ? null : shown is KachaResultPane ? "" : label(shown, shown is KachaPartnerResult ? "charNameText" : "itemNameText").text;
	}

	/// <summary>The machine's object in KachaSystem's grid, where the list's last machine is the first child (_000).</summary>
	private static KachaObject Machine(KachaPlayerPrefs.KachaType type, out KachaDetail machine)
	{
		var list = TeldatiaModuleManager.dataModule.kachaService.GetKachaList();
		int index = list.FindIndex(x => x.kachaType == (int)type);
		machine = list[index];
		string suffix = "_" + (list.Count - 1 - index).ToString().PadLeft(3, '0');
		return UnityEngine.Object.FindObjectsOfType<KachaObject>().Single(x => x.name.EndsWith(suffix));
	}

	private void OpenKacha()
	{
		if (!(ViewManager.Inst.CurrentView is KachaSystem))
		{
			TeldatiaModuleManager.guiModule.ChangeViewToKachaSystem();
		}
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is KachaSystem && UnityEngine.Object.FindObjectsOfType<KachaObject>().Length == 3, 1200));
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

	// The diamond machines' showcase: the partner machine's arrows and its paging every 6 s go from partner to partner
	// (each page shows its partner's CG), and the equipment machine's suit button shows its suit's 3-6-piece effects; its
	// page shows three partners' CGs of the equipment's job in its three places, the front one white, and turns them.
	[Fact]
	public void TheShowcaseArrowsAndPagingGoThroughThePartnersAndTheSuitWindowShowsTheEffects()
	{
		OpenKacha();
		KachaObject machine = Machine(KachaPlayerPrefs.KachaType.ShopCoinBase, out KachaDetail detail);
		KachaObjectShopCoinType showcase = machine.GetComponentInChildren<KachaObjectShopCoinType>(true);
		Transform cgParent = showcase.GetComponentsInChildren<Transform>(true).First(x => x.name == "partnerCgParent");
		string[] cgs = detail.ShowPartnerIds().Select(x => "CG_" + x).ToArray();
		Func<string> shown = () => string.Join(",", cgParent.Cast<Transform>().Where(x => x.gameObject.activeSelf).Select(x => x.name));
		int at = Array.IndexOf(cgs, shown());
		Assert.True(cgs.Length == 3 && at >= 0, shown());
		// The next arrow moves on once the other partners' models and CGs are loaded; the page turns by itself 6 s on.
		Assert.True(game.RunUntil(() => { GameSession.Tap(showcase, "nextButton"); return shown() == cgs[(at + 1) % 3]; }, 3000));
		Assert.True(game.RunUntil(() => shown() == cgs[(at + 2) % 3], 240));
		GameSession.Tap(showcase, "prevButton");
		Assert.Equal(cgs[(at + 1) % 3], shown());

		KachaObjectShopCoinType equipment = Machine(KachaPlayerPrefs.KachaType.EquipBase, out _).GetComponentInChildren<KachaObjectShopCoinType>(true);
		Transform places = equipment.GetComponentInChildren<KachaEquipmentPartnerCgAnim>(true).transform;
		Func<Transform[]> art = () => places.Cast<Transform>().Where(x => x.gameObject.activeSelf && x.name.StartsWith("CG_")).ToArray();
		// The art turns a place every 2 s (1 s at rest, 1 s moving): the front one is looked at while it rests.
		Assert.True(game.RunUntil(() => art().Length == 3 && art().Select(x => x.localPosition).Distinct().Count() == 3 && art().Any(x => x.localScale == Vector3.one), 600));
		Transform front = art().Single(x => x.localScale == Vector3.one);
		Assert.All(front.GetComponentsInChildren<UIWidget>(), x => Assert.Equal(Color.white, x.color));
		Assert.True(game.RunUntil(() => front.localScale.x < 1f, 240));
		GameSession.Tap(equipment, "equipmentSuitButton");
		Func<int, string> effect = n => UnityEngine.Object.FindObjectOfType<KachaEquipmentSuitWindow>()?.GetComponentsInChildren<UILabel>(true).First(x => x.name == "suitEffect_" + n + "parts").text;
		Assert.True(game.RunUntil(() => effect(3) == "[280000]物理防禦 +10"));
		Assert.Equal(new[] { "[280000]魔法防禦 +10", "[280000]爆擊 +5", "[280000]物理攻擊 +20" }, new[] { effect(4), effect(5), effect(6) });
		GameSession.Tap(UnityEngine.Object.FindObjectOfType<KachaEquipmentSuitWindow>(), "CloseButton");
	}
}
