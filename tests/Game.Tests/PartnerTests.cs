using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;
using Xunit;

// Partners: the level-up window (UpPartnerLvUIControl) sends the books it feeds as AddExpByItemPacket through
// View.SendPacketToServer and applies the level itself once VirtualServer answers OK.
[Collection("Game")]
public class PartnerTests
{
	private const long ExpBookItemId = 1701000010;

	private readonly GameSession game;

	public PartnerTests(GameSession game)
	{
		this.game = game;
	}

	private AddExpByItemPacketRes FeedBooks(long partnerId, int amount)
	{
		Pack book = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ExpBookItemId);
		AddExpByItemPacket packet = new AddExpByItemPacket { partnerId = partnerId };
		packet.items.Add(new Pack { id = book.id, itemId = book.itemId, amount = amount });
		AddExpByItemPacketRes res = null;
		View.SendPacketToServer<AddExpByItemPacketRes>(packet, r => res = r, false);
		Assert.True(game.RunUntil(() => res != null), "no answer to AddExpByItemPacket");
		return res;
	}

	// Job 6: the level-up page (UpPartnerLvUIControl) feeds a held book to a partner (the book cell's tap, which its reset
	// button takes back, then its confirm button): the book and its money are taken, and the partner gains its exp times the multiple the server
	// drew (its success's animation plays), past its level once the player's level allows it (exp raises the player to
	// level 4); three more books take it to level 4, where the page's battle power is higher than at level 2. The server
	// draws each of the three multiples by its rates.
	[Fact]
	public void FeedingBooksOnTheLevelUpPageRaisesAPartnersExpAndLevel()
	{
		Assert.True(game.LoggedIn);
		var dataModule = TeldatiaModuleManager.dataModule;
		Partner partner = dataModule.partnerService.GetMyPartnerByID(2101000004);
		int level = dataModule.playerService.Level, exp = dataModule.playerService.Exp;
		for (int i = 0; i < 3; i++)
		{
			dataModule.playerService.AddExp(dataModule.playerService.GetPlayerExpMax(dataModule.playerService.Level));
		}
		try
		{
			FeedTwoBooks(partner);
		}
		finally
		{
			// The other jobs' tests start from the login's level.
			dataModule.playerService.Level = level;
			dataModule.playerService.Exp = exp;
		}
	}

	private void FeedTwoBooks(Partner partner)
	{
		var dataModule = TeldatiaModuleManager.dataModule;
		GameSession.Give(ExpBookItemId, 4);
		int books = Amount(ExpBookItemId);
		long money = dataModule.playerService.Money;

		TeldatiaModuleManager.guiModule.ChangeViewToPartnerSystemWithParam(partner.id, PartnerSystem.PageTag.PartnerStrengthen, 0);
		UpPartnerLvUIControl page = null;
		Assert.True(game.RunUntil(() => (page = Object.FindObjectOfType<UpPartnerLvUIControl>()) != null && page.gameObject.activeInHierarchy, 1200));
		System.Func<int> used = () => Object.FindObjectsOfType<SingleExpItemUIControl>().Sum(x => x.USED_AMOUNT);
		System.Func<int, bool> use = n => { SingleExpItemUIControl book = Object.FindObjectsOfType<SingleExpItemUIControl>().FirstOrDefault(x => x.ITEM.itemId == ExpBookItemId); if (book != null && used() < n) book.GetComponentsInChildren<LongPressListener>(true).First(x => x.name == "longPressListener").SendMessage("OnClick"); return used() == n; };
		Assert.True(game.RunUntil(() => use(1)));
		GameSession.Tap(page, "ResetButton");
		Assert.Equal(0, used());
		Assert.True(game.RunUntil(() => use(1)));
		GameSession.Tap(page, "confirmButton");

		string[] successes = { "normalSuccessAnimator", "greatSuccessAnimator", "superSuccessAnimator" };
		int shown = -1;
		Assert.True(game.RunUntil(() => (shown = System.Array.FindIndex(successes, x => page.GetComponentsInChildren<Animator>().Any(a => a.name == x))) >= 0));
		Assert.Equal(2, partner.lv);
		Assert.Equal(100 * (100 + 50 * shown) / 100 - 100, partner.exp);
		Assert.Equal(books - 1, Amount(ExpBookItemId));
		Assert.Equal(money - 100, dataModule.playerService.Money);

		UILabel power = Label(page, "partnerBattlePointText");
		int levelTwo = int.Parse(power.text);
		Assert.True(game.RunUntil(() => use(3)), "used " + used());
		GameSession.Tap(page, "confirmButton");
		Assert.True(game.RunUntil(() => partner.lv == 4));
		Assert.True(int.Parse(power.text) > levelTwo, power.text + " at level 4, " + levelTwo + " at level 2");

		HashSet<int> multiples = new HashSet<int>();
		for (int i = 0; i < 300 && multiples.Count < 3; i++)
		{
			multiples.Add(FeedBooks(partner.id, 1).multiple);
		}
		Assert.Equal(new[] { 100, 150, 200 }, multiples.OrderBy(x => x));
	}

	[Fact]
	public void MoreBooksThanHeldOrAPartnerNotOwnedIsRefused()
	{
		Assert.True(game.LoggedIn);
		var dataModule = TeldatiaModuleManager.dataModule;
		Partner partner = dataModule.partnerService.partners[0];
		int held = dataModule.bagService.FindByItemId(ExpBookItemId).amount;
		long money = dataModule.playerService.Money;

		Assert.Equal((int)ErrorCodeEnum.Code.DAMO_AMOUNT_NOT_ENOUGH, FeedBooks(partner.id, held + 1).errorCode);
		Assert.Equal((int)ErrorCodeEnum.Code.NO_SUCH_DAMO, FeedBooks(-1, 1).errorCode);
		Assert.Equal(held, dataModule.bagService.FindByItemId(ExpBookItemId).amount);
		Assert.Equal(money, dataModule.playerService.Money);
	}

	private StarRankUpPacketRes StarRankUp(long partnerId)
	{
		StarRankUpPacketRes res = null;
		View.SendPacketToServer<StarRankUpPacketRes>(new StarRankUpPacket { partnerId = partnerId }, r => res = r, false);
		Assert.True(game.RunUntil(() => res != null), "no answer to StarRankUpPacket");
		return res;
	}

	// PartnerInformationUIControl raises the star rank when the bag holds the slices the next rank needs.
	[Fact]
	public void AStarRankUpNeedsTheSlicesOfTheNextRank()
	{
		Assert.True(game.LoggedIn);
		var partnerService = TeldatiaModuleManager.dataModule.partnerService;
		Partner enough = partnerService.GetMyPartnerByID(2101000001);
		Partner tooFew = partnerService.GetMyPartnerByID(2101000002);
		Assert.Equal(1, enough.starRank);

		Assert.Equal(0, StarRankUp(enough.id).errorCode);
		Assert.Equal(-100301, StarRankUp(tooFew.id).errorCode);
		Assert.Equal(-100302, StarRankUp(-1).errorCode);
	}

	private const long RankedPartnerId = 2102000003;

	// Job 6: the partner page's star button (PartnerInformationUIControl) raises a partner star by star to its top
	// (rankMax 5) for the slices of each next rank, and the page's battle power rises at the fifth star.
	[Fact]
	public void ThePartnerPageRaisesAPartnersStarsToItsTop()
	{
		Assert.True(game.LoggedIn);
		IPartnerService partnerService = TeldatiaModuleManager.dataModule.partnerService;
		Partner partner = partnerService.GetMyPartnerByID(RankedPartnerId);
		long slice = partner.detail.sliceItem.id;
		GameSession.Give(slice, Enumerable.Range(partner.starRank + 1, 5 - partner.starRank).Sum(partnerService.GetPartnerReqClipAmount) - Amount(slice));
		PartnerSystem system = OpenPartnerSystem();
		PartnerInformationUIControl page = system.GetComponentInChildren<PartnerInformationUIControl>(true);
		GameObject mask = page.GetComponentsInChildren<Transform>(true).First(x => x.name == "animationMask").gameObject;
		UILabel power = Label(page, "partnerBattlePower");
		power.text = "";
		OpenPage(system, partner.id);
		Assert.True(game.RunUntil(() => power.text != ""));
		int before = 0;
		while (partner.starRank < 5)
		{
			int rank = partner.starRank + 1;
			before = int.Parse(power.text);
			GameSession.Tap(page, "upStarRankButton");
			Assert.True(game.RunUntil(() => partner.starRank == rank && !mask.activeSelf, 1200), "star " + rank);
		}
		Assert.Equal(0, Amount(slice));
		Assert.True(int.Parse(power.text) > before, power.text + " at star 5, " + before + " at star 4");
		// Home, so that the next look at the partners opens their list anew.
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView));
	}

	// Job 6: the talent tree (TalentTreeSystem) shows an opened talent at its level cap (TalentData.talentClass) and at its
	// partner's top star (rankMax) with the fully-upgraded effect (SingleTalentController).
	[Fact]
	public void ATalentAtItsTopLevelAndStarShowsFullyUpgraded()
	{
		Assert.True(game.LoggedIn);
		Partner partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(2101000003);
		TalentTree node = partner.talentTrees.Single(x => x.sequence == 1);
		int lv = node.lv, starRank = node.starRank;
		node.lv = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(partner.id, 1).talentClass;
		node.starRank = partner.detail.rankMax;
		try
		{
			TeldatiaModuleManager.guiModule.ChangeViewToPartnerSystemWithParam(partner.id, PartnerSystem.PageTag.TalentTree, 0);
			TalentTreeSystem talents = null;
			Assert.True(game.RunUntil(() => (talents = Object.FindObjectOfType<TalentTreeSystem>()) != null && talents.gameObject.activeInHierarchy, 1200));
			Transform tree = talents.GetComponentsInChildren<SingleTalentController>(true).Single(x => x.SEQUENCE == 1).transform.parent;
			Assert.Equal(1, tree.GetComponentsInChildren<Transform>().Count(x => x.name == talents.GetTempFullyUpgradeEffect().name + "(Clone)"));
		}
		finally
		{
			node.lv = lv;
			node.starRank = starRank;
			// Home, so that the next look at the partners opens their list anew.
			TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
			game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView);
		}
	}

	// Job 6: the page of a partner the player lacks (PartnerSystem.OpenPartnerInformationUI, as for one he has) labels its
	// star button for getting the slices, and the button opens the hint to them (GetEquipMaterialHintWindow).
	[Fact]
	public void AnUnownedPartnersStarButtonOpensTheHintToItsSlices()
	{
		Assert.True(game.LoggedIn);
		var dataModule = TeldatiaModuleManager.dataModule;
		PartnerSystem system = OpenPartnerSystem();
		PartnerData unowned = dataModule.LoadSourceData<PartnerData>().First(x => dataModule.partnerService.GetMyPartnerByID(x.id) == null && x.sliceItem != null);
		PartnerInformationUIControl page = system.GetComponentInChildren<PartnerInformationUIControl>(true);
		UILabel starRank = Label(page, "upStarRankButtonText");
		starRank.text = "";
		system.OpenPartnerInformationUI(unowned.id);
		Assert.Equal(dataModule.GetGameText("PARTNER_BUTTON_NAME_GET_SLICE"), starRank.text);
		GameSession.Tap(page, "upStarRankButton");
		GetEquipMaterialHintWindow hint = null;
		Assert.True(game.RunUntil(() => (hint = Object.FindObjectOfType<GetEquipMaterialHintWindow>()) != null));
		GameSession.Tap(hint, "closeButton");
		// Home, so that the next look at the partners opens their list anew.
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView));
	}

	private const long SummonedPartnerId = 2101001001;
	private const long SummonSliceItemId = 1708001001;

	private static int Amount(long itemId)
	{
		return TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId).amount;
	}

	private PartnerSystem OpenPartnerSystem()
	{
		if (!(ViewManager.Inst.CurrentView is PartnerSystem))
		{
			TeldatiaModuleManager.guiModule.ChangeViewToPartnerSystem();
		}
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is PartnerSystem, 1200));
		return (PartnerSystem)ViewManager.Inst.CurrentView;
	}

	/// <summary>A partner's page as the player opens it: back to the partner list (from a page's pane, its page), then the partner's cell.</summary>
	private void OpenPage(PartnerSystem system, long partnerId)
	{
		PartnerListUIControl list = system.GetComponentInChildren<PartnerListUIControl>(true);
		for (int i = 0; i < 3 && !list.gameObject.activeInHierarchy; i++) GameSession.Tap(system.GetComponentInChildren<PartnerInformationUIControl>(true), "backButton");
		NewSinglePartnerUIControl cell = null;
		Assert.True(game.RunUntil(() => (cell = list.GetComponentsInChildren<NewSinglePartnerUIControl>().FirstOrDefault(x => x.PARTNER_ID == partnerId)) != null, 1200), "no cell of " + partnerId);
		GameSession.Tap(cell, "partnerButton");
	}

	/// <summary>
	/// The three skill rows of a partner's page, opened by the page's detail button: each one's name, and the text its
	/// long press shows (SkillInformationWindow).
	/// </summary>
	private string[] SkillRows(long partnerId)
	{
		PartnerSystem system = OpenPartnerSystem();
		OpenPage(system, partnerId);
		System.Func<SinglePartnerInfoSkill[]> rows = () => Object.FindObjectsOfType<SinglePartnerInfoSkill>();
		foreach (SinglePartnerInfoSkill row in rows())
		{
			Label(row, "skillNameLabel").text = "";
		}
		GameSession.Tap(system.GetComponentInChildren<PartnerInformationUIControl>(true), "partnerDetailButton");
		Assert.True(game.RunUntil(() => rows().Length == 3 && rows().All(x => Label(x, "skillNameLabel").text != ""), 1200));
		System.Func<string, string> window = field => Object.FindObjectOfType<SkillInformationWindow>() is SkillInformationWindow shown ? Label(shown, field).text : null;
		return rows().SelectMany(x =>
		{
			GameObject press = x.GetComponentInChildren<LongPressListener>(true).gameObject;
			press.SendMessage("OnPress", true);
			Assert.True(game.RunUntil(() => window("skillName") == Label(x, "skillNameLabel").text));
			press.SendMessage("OnPress", false);
			return new[] { window("skillName"), window("skillDescription") };
		}).ToArray();
	}

	private static UILabel Label(Component view, string field)
	{
		return view.GetComponentsInChildren<UILabel>(true).First(x => x.name == field);
	}

	// Job 6: the partner list shows each owned partner's crystals (NewSinglePartnerUIControl; one the tutorial locks has
	// no cell), and every listed partner's page (PartnerInformationUIControl), its cell's tap, opens on its slices against the next star.
	[Fact]
	public void EveryPartnersCellShowsItsCrystalsAndEveryPageOpens()
	{
		Assert.True(game.LoggedIn);
		PartnerSystem system = OpenPartnerSystem();
		var partnerService = TeldatiaModuleManager.dataModule.partnerService;
		NewSinglePartnerUIControl[] cells = null;
		Assert.True(game.RunUntil(() => (cells = system.GetComponentsInChildren<NewSinglePartnerUIControl>(true)).Length > 0 && cells.All(x => x.PARTNER_ID > 0)
			&& cells.Where(x => x.PARTNER != null).All(x => Label(x, "partnerCrystalCountText").text != "")));
		Assert.Equal(partnerService.partners.Count(x => !LockedPartnerIDManager.LockedPartnerIDs.Contains(x.id)), cells.Count(x => x.PARTNER != null));

		PartnerInformationUIControl page = system.GetComponentInChildren<PartnerInformationUIControl>(true);
		foreach (PartnerData data in TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>().Where(x => partnerService.GetMyPartnerByID(x.id) != null && !LockedPartnerIDManager.LockedPartnerIDs.Contains(x.id)))
		{
			UILabel starRank = Label(page, "upStarRankButtonText");
			starRank.text = "";
			OpenPage(system, data.id);
			Assert.True(game.RunUntil(() => starRank.text != ""), "the page of " + data.id);
		}
	}

	// Job 6: the partner list's star collection button opens its window (StarCollectionInfoWindow): a row a milestone
	// (StarsData), the next one's stars and its abilities shown; a row's tap shows that milestone.
	[Fact]
	public void TheStarCollectionWindowShowsTheNextMilestoneAndARowsTapItsOwn()
	{
		Assert.True(game.LoggedIn);
		// The view anew, on its list (a partner system left on a partner's page shows no list).
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToPartnerSystem();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is PartnerSystem && ViewManager.Inst.CurrentView != before, 1200));
		PartnerSystem system = (PartnerSystem)ViewManager.Inst.CurrentView;
		GameSession.Tap(system.GetComponentInChildren<PartnerListUIControl>(true), "openStarCollectionInfoWindowButton");
		SingleStarCollectionUI[] rows = null;
		Assert.True(game.RunUntil(() => (rows = system.GetComponentsInChildren<SingleStarCollectionUI>()).Length == 3));
		StarCollectionInfoWindow window = rows[0].GetComponentInParent<StarCollectionInfoWindow>();
		Assert.Equal("100", Label(window, "nextStarCollectionReq").text);
		Assert.Equal(new[] { "物理攻擊 10", "魔法攻擊 10" }, new[] { 1, 2 }.Select(i => Label(window, "Name" + i).text + " " + Label(window, "Value" + i).text));
		GameSession.Tap(rows.First(x => x.STAR_COLLECTION_DATA.allStars == 300), "button");
		Assert.Equal("300", Label(window, "nextStarCollectionReq").text);
		Assert.Equal("200", Label(window, "Value1").text);
		Assert.False(Label(window, "Name2").gameObject.activeSelf);

		// Once the partners' stars sum to 100, a tap on that milestone shows it reached.
		Partner raised = TeldatiaModuleManager.dataModule.partnerService.partners[0];
		raised.starRank += 100;
		try
		{
			SingleStarCollectionUI reached = rows.First(x => x.STAR_COLLECTION_DATA.allStars == 100);
			GameSession.Tap(reached, "button");
			System.Func<string, bool> shown = icon => reached.GetComponentsInChildren<UISprite>(true).First(x => x.name == icon).gameObject.activeSelf;
			Assert.Equal(new[] { true, false }, new[] { shown("enoughIcon"), shown("notEnoughIcon") });
		}
		finally
		{
			raised.starRank -= 100;
		}
	}

	// Job 6: the partner list's cell (NewSinglePartnerUIControl) summons a partner the player lacks from the slices of
	// each star rank up to its first one; a stack of its first rank's slices alone opens the hint to them, and the server
	// refuses it; the talent tree opens a talent for crystals, and a node's windows raise its level for crystals (none
	// held opens the hint to them) and its star for money; a bonding whose partners the player has is raised.
	[Fact]
	public void SummoningOpeningATalentAndRaisingABondingAreAnsweredAndAShortStackIsRefused()
	{
		Assert.True(game.LoggedIn);
		var dataModule = TeldatiaModuleManager.dataModule;
		IPartnerService partnerService = dataModule.partnerService;
		PartnerSystem system = OpenPartnerSystem();
		PartnerListUIControl list = system.GetComponentInChildren<PartnerListUIControl>(true);

		int firstRank = partnerService.GetPartnerReqClipAmount(partnerService.GetPartnerDataByID(SummonedPartnerId).initialRank);
		Assert.Equal(30, partnerService.GetPartnerSummonSliceAmount(SummonedPartnerId));
		GameSession.Give(SummonSliceItemId, firstRank - Amount(SummonSliceItemId));
		Assert.Equal(-100502, game.Send<SummonPartnerPacketRes>(new SummonPartnerPacket { partnerId = SummonedPartnerId }).errorCode);
		System.Func<NewSinglePartnerUIControl> summonCell = () => system.GetComponentsInChildren<NewSinglePartnerUIControl>(true).FirstOrDefault(x => x.PARTNER_ID == SummonedPartnerId);
		// An owned partner's page, and back to the list, which shows the stack against the summon's slices.
		Assert.True(game.RunUntil(() => !list.gameObject.activeInHierarchy || summonCell() != null, 1200));
		OpenPage(system, 2101000001);
		GameSession.Tap(system.GetComponentInChildren<PartnerInformationUIControl>(true), "backButton");
		NewSinglePartnerUIControl cell = null;
		Assert.True(game.RunUntil(() => (cell = summonCell()) != null && Label(cell, "partnerClipAmount").text == firstRank + "/30", 1200));
		GameSession.Tap(cell, "partnerButton");
		Assert.True(game.RunUntil(() => Object.FindObjectOfType<GetEquipMaterialHintWindow>() != null));
		GameSession.Tap(Object.FindObjectOfType<GetEquipMaterialHintWindow>(), "closeButton");
		Assert.Equal(firstRank, Amount(SummonSliceItemId));

		GameSession.Give(SummonSliceItemId, 30 - firstRank);
		GameSession.Tap(cell, "partnerButton");
		Assert.True(game.RunUntil(() => partnerService.GetMyPartnerByID(SummonedPartnerId) != null));
		Assert.Equal(0, Amount(SummonSliceItemId));

		// TalentTreeSystem's one-touch open (OneTouchOpenTalentWindow) opens the summoned partner's closed talent for
		// five of its crystals, and sets the talents the answer carries.
		Partner summoned = partnerService.GetMyPartnerByID(SummonedPartnerId);
		Assert.Equal(0, summoned.talentTrees.Single(x => x.sequence == 2).lv);
		GameSession.Give(summoned.detail.partnerCrystal.id, 5);
		int crystals = Amount(summoned.detail.partnerCrystal.id);
		TeldatiaModuleManager.guiModule.ChangeViewToPartnerSystemWithParam(SummonedPartnerId, PartnerSystem.PageTag.TalentTree, 0);
		TalentTreeSystem talents = null;
		Assert.True(game.RunUntil(() => (talents = Object.FindObjectOfType<TalentTreeSystem>()) != null && talents.gameObject.activeInHierarchy, 1200));
		GameSession.Tap(talents, "oneTouchOpenButton");
		OneTouchOpenTalentWindow openWindow = Object.FindObjectOfType<OneTouchOpenTalentWindow>();
		GameSession.Tap(openWindow, "oneTouchOpenButton");
		Assert.True(game.RunUntil(() => summoned.talentTrees.Single(x => x.sequence == 2).lv == 1));
		Assert.Equal(crystals - 5, Amount(summoned.detail.partnerCrystal.id));

		// The first node's info window (TalentInfoWindow) opens its level window (UpTalentLvWindow) and its star window
		// (UpTalentStarRankWindow); the summoned partner's second star lets the talent take its second.
		TalentTree node = summoned.talentTrees.Single(x => x.sequence == 1);
		long commonCrystal = ParameterData.Find(ParameterEnum.TICKET_ID_GENERIC_CRYSTAL);
		if (Amount(commonCrystal) > 0) dataModule.bagService.RemoveItemByItemId(commonCrystal, Amount(commonCrystal));
		System.Action<string> tapNode = name => GameSession.Tap(talents.GetComponentsInChildren<SingleTalentController>(true).Single(x => x.name == name), "talentButton");
		tapNode("Talent1");
		TalentInfoWindow info = Object.FindObjectOfType<TalentInfoWindow>();
		GameSession.Tap(info, "openUpTalentLvWindowButton");
		GameSession.Tap(Object.FindObjectOfType<UpTalentLvWindow>(), "upTalentLvButton");
		Assert.True(game.RunUntil(() => Object.FindObjectOfType<GetEquipMaterialHintWindow>() != null));
		GameSession.Tap(Object.FindObjectOfType<GetEquipMaterialHintWindow>(), "closeButton");
		Assert.Equal(1, node.lv);
		GameSession.Give(summoned.detail.partnerCrystal.id, 10);
		GameSession.Tap(info, "openUpTalentLvWindowButton");
		// The node raises the first skill (烈風斬, 150/180% at levels 1/2, times 100/110% at stars 1/2): the windows show
		// it now and after the level and the star, and so does the partner page's skill row.
		Assert.Equal("[280000]對敵人造成150%傷害", Label(info, "talentIntro").text);
		UpTalentLvWindow lvWindow = Object.FindObjectOfType<UpTalentLvWindow>();
		Assert.Equal(new[] { "[280000]對敵人造成150%傷害", "[280000]對敵人造成180%傷害" }, new[] { Label(lvWindow, "currentTalentIntro").text, Label(lvWindow, "nextTalentIntro").text });
		Assert.Equal(new[] { "烈風斬 Lv.1", "[280000]對敵人造成150%傷害", "旋風劍 Lv.1", "[280000]消耗2點SP，對周圍敵人造成傷害", "戰吼 Lv.1", "[280000]攻擊力提升，持續10秒" }, SkillRows(SummonedPartnerId));
		GameSession.Tap(lvWindow, "upTalentLvButton");
		Assert.True(game.RunUntil(() => node.lv == 2));
		Assert.Equal(crystals - 5, Amount(summoned.detail.partnerCrystal.id));
		long money = dataModule.playerService.Money;
		GameSession.Tap(info, "openUpTalentStarRankWindowButton");
		UpTalentStarRankWindow starWindow = Object.FindObjectOfType<UpTalentStarRankWindow>();
		Assert.Equal(new[] { "[280000]對敵人造成180%傷害", "[280000]對敵人造成198%傷害" }, new[] { Label(starWindow, "currentTalentIntro").text, Label(starWindow, "nextTalentIntro").text });
		GameSession.Tap(starWindow, "upTalentStarRankButton");
		Assert.True(game.RunUntil(() => node.starRank == 2));
		Assert.Equal(money - 1000, dataModule.playerService.Money);
		// Talents 3 and 4 raise the second and third skills: 旋風劍 a level (its SP cost, 100% of the skill's) and 戰吼's
		// duration a star (10/12 s at stars 1/2).
		GameSession.Give(summoned.detail.partnerCrystal.id, 10);
		tapNode("Talent3");
		GameSession.Tap(info, "openUpTalentLvWindowButton");
		Assert.Equal("[280000]消耗2點SP，對周圍敵人造成傷害", Label(lvWindow, "nextTalentIntro").text);
		GameSession.Tap(lvWindow, "upTalentLvButton");
		Assert.True(game.RunUntil(() => summoned.talentTrees.Single(x => x.sequence == 3).lv == 2));
		tapNode("Talent4");
		GameSession.Tap(info, "openUpTalentStarRankWindowButton");
		Assert.Equal(new[] { "[280000]攻擊力提升，持續10秒", "[280000]攻擊力提升，持續12秒" }, new[] { Label(starWindow, "currentTalentIntro").text, Label(starWindow, "nextTalentIntro").text });
		GameSession.Tap(starWindow, "upTalentStarRankButton");
		Assert.True(game.RunUntil(() => summoned.talentTrees.Single(x => x.sequence == 4).starRank == 2));
		Assert.Equal(new[] { "烈風斬 Lv.2", "[280000]對敵人造成198%傷害", "旋風劍 Lv.2", "[280000]消耗2點SP，對周圍敵人造成傷害", "戰吼 Lv.1", "[280000]攻擊力提升，持續12秒" }, SkillRows(SummonedPartnerId));

		// All talents open, the tree's one-touch upgrade (SelectTalentOneTouchUpgradeTypeWindow) raises the lowest talents
		// a level (OneTouchUpTalentLvWindow) for crystals and a star (OneTouchUpTalentStarRankWindow) for money.
		GameSession.Give(summoned.detail.partnerCrystal.id, 100);
		GameSession.Tap(talents, "oneTouchUpgradeButton");
		SelectTalentOneTouchUpgradeTypeWindow select = Object.FindObjectOfType<SelectTalentOneTouchUpgradeTypeWindow>();
		GameSession.Tap(select, "upTalentLvButton");
		GameSession.Tap(Object.FindObjectOfType<OneTouchUpTalentLvWindow>(), "oneTouchUpLvButton");
		Assert.True(game.RunUntil(() => summoned.talentTrees.Single(x => x.sequence == 2).lv == 2));
		GameSession.Tap(select, "upTalentStarRankButton");
		GameSession.Tap(Object.FindObjectOfType<OneTouchUpTalentStarRankWindow>(), "oneTouchUpStarRankButton");
		Assert.True(game.RunUntil(() => summoned.talentTrees.Single(x => x.sequence == 2).starRank == 2));

		// The partner page's bonding window (SinglePartnerBondingInfoUI) raises a bonding whose partners the player has
		// and takes its money.
		money = dataModule.playerService.Money;
		TeldatiaModuleManager.guiModule.ChangeViewToPartnerSystemWithParam(2101000001, PartnerSystem.PageTag.Bonding, 0);
		SinglePartnerBondingInfoUI bonding = null;
		Assert.True(game.RunUntil(() => (bonding = Object.FindObjectOfType<SinglePartnerBondingInfoUI>()) != null && bonding.gameObject.activeInHierarchy, 1200));
		GameSession.Tap(bonding, "bondingButton");
		Partner bonded = partnerService.GetMyPartnerByID(2101000001);
		Assert.True(game.RunUntil(() => bonded.bondingDetails.Any(x => x.bondingId == 1001)));
		Assert.Equal(money - 1000, dataModule.playerService.Money);
	}
}
