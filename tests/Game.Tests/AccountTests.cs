using System.Linq;
using Packet;
using UnityEngine;
using Xunit;

// Account info: AccountInfoView shows the account, draws a random name from RandomNameData and renames the player
// through AccountInfoManager.SendChangeNicknamePacket (VirtualServer checks the name by the client's rules); exchange
// codes are answered by VirtualServer from the operators' file VirtualServer/Operations (the invite code: FriendTests).
[Collection("Game")]
public class AccountTests
{
	private readonly GameSession game;

	public AccountTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static VirtualServer Server
	{
		get { return (VirtualServer)((NetworkModule)TeldatiaModuleManager.networkModule).network; }
	}

	private AccountInfoView OpenView()
	{
		// The logo scene loads the language buttons the view lists; without its page the first language is on.
		LoginData.i18nBtns = LoginData.i18nBtns ?? new[] { true };
		// The tap on the home page's player info pane.
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView home && home != before && HomepageManager.manager.CanClick()));
		before = ViewManager.Inst.CurrentView;
		((HomepageView)before).HomepagePlayerInfoPane.SendMessage("OnClick");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is AccountInfoView && ViewManager.Inst.CurrentView != before));
		return (AccountInfoView)ViewManager.Inst.CurrentView;
	}

	private T Send<T>(System.Action<System.Action<T>> send) where T : class
	{
		T res = null;
		send(r => res = r);
		Assert.True(game.RunUntil(() => res != null), "no answer to " + typeof(T).Name);
		return res;
	}

	private bool? Rename(string nickname)
	{
		bool? accepted = null;
		AccountInfoManager.SendChangeNicknamePacket(nickname, ok => accepted = ok);
		Assert.True(game.RunUntil(() => accepted.HasValue), "no answer to ChangeNicknamePacket");
		return accepted;
	}

	[Fact]
	public void TheAccountViewShowsTheAccountAndARandomNameRenamesIt()
	{
		AccountInfoView view = OpenView();
		view.UpdateData();
		Assert.Equal(TeldatiaModuleManager.dataModule.playerService.Nickname, view.Label_NickName.text);
		Assert.False(string.IsNullOrEmpty(view.Label_Honor.text));
		Assert.False(string.IsNullOrEmpty(view.Label_Trial.text));
		// The system tab's button shows the system options, the player info tab's the player's info again.
		GameSession.Tap(view, "Btn_System");
		Assert.True(view.SystemWindow.gameObject.activeSelf && !view.PlayInfoWindow.activeSelf);
		GameSession.Tap(view, "Btn_PlayerInfo");
		Assert.True(view.PlayInfoWindow.activeSelf && !view.SystemWindow.gameObject.activeSelf);
		// The system settings' toggles switch the music and the sound effects off and on again.
		GameSession.Tap(view, "Btn_SystemSetting");
		EngineLoop.RunFrame();
		foreach (bool off in new[] { true, false })
		{
			view.Btn_Music.SendMessage("OnClick");
			view.Btn_Sound.SendMessage("OnClick");
			Assert.Equal(off, TeldatiaModuleManager.audioMoule.IsBGMMute());
			Assert.Equal(off, TeldatiaModuleManager.audioMoule.IsSEMute());
		}
		GameSession.Tap(view, "Btn_SystemSettingClose");

		GameSession.Tap(view, "Btn_CloseBounceWindow");
		Assert.False(view.NickNameWindow.activeSelf);
		GameSession.Tap(view, "Btn_ChangeNickname");
		Assert.True(view.NickNameWindow.activeSelf);
		GameSession.Tap(view, "Btn_RandomNickname");
		string name = view.ChangeNicknameInput.value;
		RandomNameData[] names = TeldatiaModuleManager.dataModule.LoadSourceData<RandomNameData>();
		Assert.Contains(names, x => name.StartsWith(x.surname));
		Assert.Contains(names, x => name.EndsWith(x.name));
		// The player may type over the drawn name.
		view.ChangeNicknameInput.value = name = name.Substring(1);
		GameSession.Tap(view, "Btn_SendChangeNickname");
		Assert.True(game.RunUntil(() => TeldatiaModuleManager.dataModule.playerService.Nickname == name));
		Assert.Equal(name, view.Label_NickName.text);
		Assert.False(view.NickNameWindow.activeSelf);

		// Home goes to the homepage; back, from the view opened there, goes back to it.
		GameSession.Tap(view, "Btn_Home");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView));
		GameSession.Tap(OpenView(), "Btn_Back");
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView));
	}

	[Fact]
	public void ANicknameBreakingTheRulesLeavesTheNameAsItWas()
	{
		string before = TeldatiaModuleManager.dataModule.playerService.Nickname;

		Assert.False(Rename("two words"));
		Assert.False(Rename(new string('a', 40)));
		Assert.Equal(before, TeldatiaModuleManager.dataModule.playerService.Nickname);
	}

	// The account page counts down to the next infinite ticket, INFINITE_RECOVER_MIN minutes after the server's last, and
	// the season info (InfiniteInitPacket, as the login and InfiniteView ask it) adds the ticket when its time comes.
	[Fact]
	public void TheAccountPageCountsDownToTheNextInfiniteTicketWhichTheServerAdds()
	{
		var infinite = TeldatiaModuleManager.dataModule.infiniteService;
		IBagService bag = TeldatiaModuleManager.dataModule.bagService;
		long ticket = Constants.ItemId.INFINITE_TICKET;
		int max = TeldatiaModuleManager.dataModule.playerService.vipData.maxInfiniteTicket;
		int minutes = (int)ParameterData.Find(ParameterEnum.INFINITE_RECOVER_MIN);
		Assert.Equal(0, game.Call(cb => infinite.GetInitInfo(InfiniteBattleService.InfoState.Empty, cb)));
		bag.RemoveItemByItemId(ticket, bag.FindByItemId(ticket).amount);
		GameSession.Give(ticket, max - 1);

		AccountInfoView view = OpenView();
		System.TimeSpan left = System.TimeSpan.Zero;
		Assert.True(game.RunUntil(() => System.TimeSpan.TryParse(view.Label_InfiniteTicketTime.text, out left)));
		Assert.InRange(left, System.TimeSpan.FromSeconds(1), System.TimeSpan.FromMinutes(minutes));

		game.Later(minutes, () =>
		{
			Assert.Equal(0, game.Call(cb => infinite.GetInitInfo(InfiniteBattleService.InfoState.Empty, cb)));
			Assert.Equal(max, bag.FindByItemId(ticket).amount);
			Assert.True(game.RunUntil(() => view.Label_InfiniteTicketTime.text == "--:--:--"));
		});
	}

	// The leader icon button shows the picker, one cell a partner; a cell's tap asks to confirm: cancel keeps the icon, the
	// confirm makes the partner the leader (VirtualServer's ChangeLeaderPartnerPacket) and its answer's window closes the picker.
	[Fact]
	public void TheLeaderIconPickerChangesTheIconToAConfirmedPartner()
	{
		IPlayerService player = TeldatiaModuleManager.dataModule.playerService;
		AccountInfoView view = OpenView();
		Assert.False(view.HeroIconWindow.activeSelf);
		GameSession.Tap(view, "Btn_ChangeLeaderIcon");
		HeroIcon_ListCell[] cells = null;
		Assert.True(game.RunUntil(() => (cells = view.HeroIconWindow.GetComponentsInChildren<HeroIcon_ListCell>()).Length > 0));
		Assert.Equal(TeldatiaModuleManager.dataModule.partnerService.partners.Select(x => x.id), cells.Select(x => x.heroID));
		long before = player.playerIconID;
		HeroIcon_ListCell cell = cells.First(x => x.heroID != before);

		MessageWindow ask = null;
		System.Func<string, bool> asks = key => (ask = Object.FindObjectOfType<MessageWindow>()) != null && ask.shortMessage.text == TeldatiaModuleManager.dataModule.GetGameText(key);
		GameSession.Tap(cell, cell.name);
		Assert.True(game.RunUntil(() => asks(StoreText.CHANGE_HERO_ICON_MESSAGE)));
		GameSession.Tap(ask, "shortCloseButton");
		Assert.Equal(before, player.playerIconID);

		GameSession.Tap(cell, cell.name);
		Assert.True(game.RunUntil(() => asks(StoreText.CHANGE_HERO_ICON_MESSAGE)));
		GameSession.Confirm(ask);
		Assert.True(game.RunUntil(() => asks(StoreText.CHANGE_PASSWORD_RES_SUCCESS_WINDOW_TITLE)));
		Assert.Equal(cell.heroID, player.playerIconID);
		Assert.Equal(cell.heroLv.text, view.Label_PlayerLv.text);
		GameSession.Confirm(ask);
		Assert.False(view.HeroIconWindow.activeSelf);
	}

	// The game info button shows its pane, one cell an article of GameInfoData; a cell's tap shows that article, the close hides it.
	[Fact]
	public void TheGameInfoPaneShowsTheTappedArticle()
	{
		GameInfoData[] articles = TeldatiaModuleManager.dataModule.homepageService.gameInfoData;
		AccountInfoView view = OpenView();
		Assert.False(view.InfoWindow.activeSelf);
		GameSession.Tap(view, "Btn_Tutorial");
		GameInfo_ListCell[] cells = null;
		Assert.True(game.RunUntil(() => (cells = view.InfoWindow.GetComponentsInChildren<GameInfo_ListCell>()).Length > 0));
		Assert.Equal(articles.Select(x => x.title), cells.Select(x => x.titleText.text));

		GameSession.Tap(cells[1], cells[1].name);
		UILabel[] labels = view.InfoWindow.GetComponentsInChildren<UILabel>();
		Assert.Contains(labels, x => x.text == articles[1].title);
		Assert.Contains(labels, x => x.text.Contains(articles[1].contents));
		GameSession.Tap(view, "Btn_TutorialClose");
		Assert.False(view.InfoWindow.activeSelf);
	}

	// A used code stays used after the program starts again; the codes are kept for each account, so another account
	// uses the public code once too.
	[Fact]
	public void AnExchangeCodeGivesItsItemsByMailOnceToEachAccount()
	{
		AccountInfoView view = OpenView();
		GameSession.Tap(view, "Btn_ExchangeClose");
		Assert.False(view.ExchangeCodeWindow.activeSelf);
		GameSession.Tap(view, "Btn_ExchangeCode");
		Assert.True(view.ExchangeCodeWindow.activeSelf);
		view.ExchangeCodeInput.value = "WELCOME2016";
		GameSession.Tap(view, "Btn_SendExchangeCode");
		Assert.True(game.RunUntil(() => !view.ExchangeCodeWindow.activeSelf));

		MailManager mail = MailTests.OpenMailbox(game);
		mail.SendAskNewMailListPacket();
		Assert.True(game.RunUntil(() => mail.MailList != null && mail.MailList.Any(x => x.title == "WELCOME2016")));
		Mail exchanged = mail.MailList.First(x => x.title == "WELCOME2016");
		Assert.Equal(100, exchanged.attachments.Single(x => x.itemId == Constants.ItemId.SHOP_COIN).amount);

		Assert.Equal(-221305, Send<object>(cb => AccountInfoManager.SendExchangeCodePacket("WELCOME2016", code => cb(code))));
		Assert.Equal(-221305, FriendTests.AfterRestart<ExchangeCodePacketRes>(game, new ExchangeCodePacket { exchangeCode = "WELCOME2016" }).errorCode);
		Assert.Equal(-221302, Send<object>(cb => AccountInfoManager.SendExchangeCodePacket("NO-SUCH-CODE", code => cb(code))));

		VirtualServer other = new VirtualServer();
		other.Connect(null, 0);
		var answers = new System.Collections.Generic.List<int>();
		other.AddHook<ExchangeCodePacketRes>(new PacketTypeFilter(GamePacket.GetPacketType(typeof(ExchangeCodePacketRes))), r => answers.Add(r.errorCode), 2);
		other.SendPacket(new LoginPacket { openId = "another account" });
		other.SendPacket(new ExchangeCodePacket { exchangeCode = "WELCOME2016" });
		Assert.True(game.RunUntil(() => answers.Count == 1));
		other.SendPacket(new ExchangeCodePacket { exchangeCode = "WELCOME2016" });
		Assert.True(game.RunUntil(() => answers.Count == 2));
		other.Disconnect();
		Assert.Equal(new[] { 0, -221305 }, answers);
	}
}
