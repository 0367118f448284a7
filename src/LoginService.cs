/*
 * Drives the client's login to a game server: it connects, re-registers packet handlers, sends the
 * login request, and then fills the data services as each init packet arrives. Each init handler
 * hands its packet's contents to a data service and then reports to OnInitEnd, which sets one bit
 * per packet type in isInitPacketReceived. Only when all sixteen bits are set does login count as
 * complete; the stored completion callback then fires once, notifications are scheduled and the
 * mini-game value is sent. Separate broadcast handlers keep action points, friends, banners,
 * marquees and cash info in sync, and server requests to reorganize data are held back until the
 * player is out of battle.
 */
using System;
using System.Collections;
using Packet;
using UnityEngine;

public partial class LoginService : ServiceBase, ILoginService
{
    #region ILoginService

    /// <summary>
    /// Completion callback from Connect; OnInitEnd invokes it once and then clears it, so later
    /// init packets cannot fire it again.
    /// </summary>
    Action initPacketCompletedEvent;
    Action AskReorganizeDataEvent;

    /// <summary>
    /// Bit mask of the init packets received since the last Connect, one bit per packet type as
    /// assigned in OnInitEnd; it equals 0xFFFF once all sixteen have arrived.
    /// </summary>
    long isInitPacketReceived;

    public LoginService()
    {
    }

    /// <summary>
    /// Stores the completion callback, shows the loading animation, drops any current connection
    /// and opens a new one to the endpoint held by the player service; the rest of the login
    /// continues in OnConnectedToGameServer.
    /// </summary>
    public void Connect(Action initPacketCompletedEvent)
    {
        this.initPacketCompletedEvent = initPacketCompletedEvent;
        LoadingAnimation.Open(LoadingAnimationType.NoMask);

        var networkModule = TeldatiaModuleManager.networkModule;
        var dataModule = TeldatiaModuleManager.dataModule;
        IPlayerService playerService = dataModule.playerService;

        networkModule.Disconnect();
        networkModule.Connect(playerService.ip, playerService.port, OnConnectedToGameServer);

        // Clearing the mask here makes a reconnect wait for a full new set of init packets instead
        // of completing on bits left from the previous session.
        this.isInitPacketReceived = 0;

        TeldatiaDebug.Log("連接 " + playerService.ip + " : " + playerService.port);
    }

    // 封包回應重組資料
    private void AskReorganizeData(Packet.AskReorganizeDataPacketBc bc)
    {
        // With no player service nothing happens; if the player is in battle, the coroutine waits
        // for the battle to end before showing the reorganize prompt.
        IPlayerService playerService = TeldatiaModuleManager.dataModule.playerService;
        if (playerService != null) {
            if (playerService.IsBatting == false) {
                ReorganizeData();
            } else {
                ViewManager.Inst.StartCoroutine(WaitingForRecorganize());
            }
        }
    }

    /// <summary>
    /// Shows a message that cannot be dismissed any other way, and its confirm action returns the
    /// game to the logo scene, so the reorganize restarts the client flow from the beginning.
    /// </summary>
    public void ReorganizeData()
    {
        NewMessageWindow.Basic(
            TeldatiaModuleManager.dataModule.GetGameText("REORGANIZEDATA_TITLE_MESSAGE"),
            TeldatiaModuleManager.dataModule.GetGameText("REORGANIZEDATA_MESSAGE"), false, () => {
            TeldatiaThread.Start(GUIModule.GotoLogoScene());
        }, string.Empty, false);
    }

    /// <summary>
    /// Order matters here: the data module finishes its reorganize before the current view
    /// refreshes, and only then is the loading animation closed and the pending reorganize callback
    /// dropped.
    /// </summary>
    void OnAskReorganizeInitFinished()
    {
        TeldatiaModuleManager.dataModule.OnReorganizeFinished();
        ViewManager.Inst.CurrentView.OnEndRefresh();
        LoadingAnimation.Close();
        AskReorganizeDataEvent = null;
    }
    #endregion


    /// <summary>
    /// On success, logs in with the sid, token and server id held by the player service; on
    /// failure, closes the loading animation and shows a disconnection message at depth 2000 with
    /// no callback, so the user has to retry.
    /// </summary>
    void OnConnectedToGameServer(bool connected)
    {
        if (connected){
            var playerService = TeldatiaModuleManager.dataModule.playerService;
            var sid = playerService.sid;
            var token = playerService.token;
            var serverId = playerService.serverId;
            StartLogin(sid, token, serverId);
        }else{
            var dataModule = TeldatiaModuleManager.dataModule;
            LoadingAnimation.Close();
            NewMessageWindow.BasicHaveDepth(
                dataModule.GetGameText("NETWORK_DISCONNECTION_TITLE"),
                dataModule.GetGameText("NETWORK_DISCONNECTION"),
                FrontView.Priority.Depth2000,
                false,
                null,
                string.Empty,
                false);
        }
    }

    // 開始登入流程
    private void StartLogin(string sid, string token, int serverId, bool onlyReorganizeData = false)
    {
        // Every init handler is removed and then re-added so the full set is registered for this
        // session; this lets StartLogin run again on each connect.
        INetworkModule networkModule             = TeldatiaModuleManager.networkModule;

        networkModule.RemovePacketHandler<LoginPacketRes>();
        networkModule.RemovePacketHandler<BagInitPacket>();
        networkModule.RemovePacketHandler<PartnerInitPacket>();
        networkModule.RemovePacketHandler<FriendInitPacket>();
        networkModule.RemovePacketHandler<PlayerInitPacket>();
        networkModule.RemovePacketHandler<KachaInitPacket>();
        networkModule.RemovePacketHandler<TreasureInitPacket>();
        networkModule.RemovePacketHandler<MailInitPacket>();
        networkModule.RemovePacketHandler<SyncServerTimesPacket>();
        networkModule.RemovePacketHandler<EquipmentInitPacket>();
        networkModule.RemovePacketHandler<TutorialInitPacket>();
        networkModule.RemovePacketHandler<AngelEyeInitPacket>();
        networkModule.RemovePacketHandler<DefaultMarqueeInitPacket>();
        networkModule.RemovePacketHandler<LeagueInitPacket>();
        networkModule.RemovePacketHandler<HolyTreasureInitPacket>();
        networkModule.RemovePacketHandler<ValuePackageInitPacket>();
        networkModule.RemovePacketHandler<RookieMissionInitPacket>();
        networkModule.RemovePacketHandler<InitEndPacket>();

        networkModule.AddPacketHandler<LoginPacketRes>(OnLoginPacketRes, 1);
        networkModule.AddPacketHandler<BagInitPacket>(OnBagInitPacket, 1);
        networkModule.AddPacketHandler<PartnerInitPacket>(OnPartnerInitPacket, 1);
        networkModule.AddPacketHandler<FriendInitPacket>(OnFriendInitPacket, 1);
        networkModule.AddPacketHandler<PlayerInitPacket>(OnPlayerInitPacket, 1);
        networkModule.AddPacketHandler<KachaInitPacket>(OnKachaInitPacket, 1);
        networkModule.AddPacketHandler<TreasureInitPacket>(OnTreasureInitPacket, 1);
        networkModule.AddPacketHandler<MailInitPacket>(OnMailInitPacket, 1);
        networkModule.AddPacketHandler<SyncServerTimesPacket>(OnSyncServerTimesPacket, 1);
        networkModule.AddPacketHandler<EquipmentInitPacket>(OnEquipmentInitPacket, 1);
        networkModule.AddPacketHandler<TutorialInitPacket>(OnTutorialInitPacket, 1);
        networkModule.AddPacketHandler<AngelEyeInitPacket>(OnAngelEyeInitPacket, 1);
        networkModule.AddPacketHandler<DefaultMarqueeInitPacket>(OnDefaultMarqueeInitPacket, 1);
        networkModule.AddPacketHandler<LeagueInitPacket>(OnLeagueInitPacket, 1);
        networkModule.AddPacketHandler<HolyTreasureInitPacket>(OnHolyTreasureInitPacket, 1);
        networkModule.AddPacketHandler<ValuePackageInitPacket>(OnPackageSystemInitPacket, 1);
        networkModule.AddPacketHandler<RookieMissionInitPacket>(OnBeginnerMissionPacket, 1);
        networkModule.AddPacketHandler<InitEndPacket>(OnInitEndPacket, 1);

        // With onlyReorganizeData set, the handlers are registered but no LoginPacket is sent, so
        // the session relies on init packets the server sends without a new login request.
        if (!onlyReorganizeData) {
            var loginPacket = new LoginPacket();
            loginPacket.openId = sid;
            loginPacket.token = token;
            loginPacket.serverId = serverId;
            // The client sends its language and region code along with its credentials.
            loginPacket.languages = Config.i18n.ToString();
            loginPacket.regionCode = Config.areaCode;
            networkModule.SendPacket(loginPacket, true);
        }

        // The reorganize broadcast, like the broadcasts below it, is registered with priority -1
        // rather than the 1 used for the init packets.
        networkModule.RemovePacketHandler<AskReorganizeDataPacketBc>();
        networkModule.AddPacketHandler<AskReorganizeDataPacketBc>(AskReorganizeData, -1);

        dataModule.chartsService.ChartsRefreshActivityPacketBc();
        // These friend broadcast handlers are removed before they are added, like the handlers
        // around them.
        networkModule.RemovePacketHandler<FriendGiftBroadcastPacket>();
        networkModule.AddPacketHandler<FriendGiftBroadcastPacket>
            (TeldatiaModuleManager.dataModule.friendService.ReceiveAddNewGiftBroadcastToDo,-1);
        networkModule.RemovePacketHandler<AddFriendPacket>();
        networkModule.AddPacketHandler<AddFriendPacket>
            (TeldatiaModuleManager.dataModule.friendService.ReceiveAddNewInvitationBroadcastToDo,-1);
        networkModule.RemovePacketHandler<FriendAgreeBroadcastPacket>();
        networkModule.AddPacketHandler<FriendAgreeBroadcastPacket>
            (TeldatiaModuleManager.dataModule.friendService.ReceiveAddNewFriendBroadcastToDo,-1);
        networkModule.RemovePacketHandler<DeleteFriendBroadcastPacket>();
        networkModule.AddPacketHandler<DeleteFriendBroadcastPacket>
            (TeldatiaModuleManager.dataModule.friendService.ReceiveDeleteFriendBroadcastToDo,-1);
        networkModule.RemovePacketHandler<DeleteInvitePacket>();
        networkModule.AddPacketHandler<DeleteInvitePacket>
            (TeldatiaModuleManager.dataModule.friendService.ReceiveDeleteFriendInvitationBroadcastToDo,-1);
        networkModule.RemovePacketHandler<HintPacketBc>();
        networkModule.AddPacketHandler<HintPacketBc>
            (TeldatiaModuleManager.dataModule.homepageService.OnHintPacketBroadcast,-1);
        networkModule.RemovePacketHandler<ServerMessagePacket>();
        networkModule.AddPacketHandler<ServerMessagePacket>
            (TeldatiaModuleManager.networkModule.OnServerMessageError,-1);
        networkModule.RemovePacketHandler<RefreshBannerPacketBc>();
        networkModule.AddPacketHandler<RefreshBannerPacketBc>
            (TeldatiaModuleManager.dataModule.homepageService.OnRefreshBannerPacketBc,-1);
        networkModule.RemovePacketHandler<RefreshSystemSwitchPacketBc>();
        networkModule.AddPacketHandler<RefreshSystemSwitchPacketBc>
            (TeldatiaModuleManager.dataModule.homepageService.OnRefreshSystemSwtichPacketBc,-1);
        networkModule.RemovePacketHandler<MarqueePacketBc>();
        networkModule.AddPacketHandler<MarqueePacketBc>
            (TeldatiaModuleManager.marqueeModule.OnReceiveMarqueePacketBc,-1);
        networkModule.RemovePacketHandler<RefreshDefaultMarqueePacketBc>();
        networkModule.AddPacketHandler<RefreshDefaultMarqueePacketBc>
            (TeldatiaModuleManager.marqueeModule.OnRefreshDefaultMarqueePacketBc,-1);
        networkModule.RemovePacketHandler<CashInfoFromBackendToClientPacket>();
        networkModule.AddPacketHandler<CashInfoFromBackendToClientPacket>
            (TeldatiaModuleManager.iapSdkModule.OnCashInfoFromBackendToClientPacket,-1);
        networkModule.RemovePacketHandler<CashRefreshVerPacket>();
        networkModule.AddPacketHandler<CashRefreshVerPacket>
            (TeldatiaModuleManager.iapSdkModule.OnCashRefreshVerPacket,-1);
        TeldatiaModuleManager.dataModule.leagueService.RegisterPacketBc();
        networkModule.RemovePacketHandler<Packet.ActionPointSyncPacket>();
        networkModule.AddPacketHandler<Packet.ActionPointSyncPacket>(OnActionPointSyncPacket, -1);
    }

    // 行動點廣播
    private void OnActionPointSyncPacket(ActionPointSyncPacket packet)
    {
        // Action point broadcasts overwrite the AP value and the recovery timestamp, the same two
        // values that the player init packet sets when login starts.
        TeldatiaModuleManager.FindModule<DataModule>().playerService.AP = packet.apAmount;
        TeldatiaModuleManager.apRecoverModule.SetLastAddApTime(packet.lastAddApTime);
    }

    // 登入封包回應
    private void OnLoginPacketRes(LoginPacketRes packet)
    {
        // The flag is reset on every login response, so a backtracking state from an earlier login
        // does not carry over; OnMailInitPacket reads it, which means this response has to arrive
        // before the mail init packet.
        serverBacktracking = false;

        switch ((ErrorCode)packet.errorCode)
        {
            case ErrorCode.Success:
                break;
            case ErrorCode.ServerBacktracking:
                serverBacktracking = true;
                break;
            // A banned player is disconnected before the error is shown; every other failure code
            // only shows the error and leaves the connection open.
            case ErrorCode.BannedPlayer:
                TeldatiaModuleManager.networkModule.Disconnect();
                MessageWindow.OpenServerError(packet.errorCode);
                break;
            default:
                MessageWindow.OpenServerError(packet.errorCode);
                break;
        }
    }

    // 玩家初始化封包 根據此封包初始化ui上玩家大部分的資訊
    private void OnPlayerInitPacket(PlayerInitPacket playerInitPacket)
    {
        // Copies the player's profile, counters and limits into several services, then asks the
        // server for the battle-helper list; battleService handles that reply, outside the init
        // mask.
        DataModule dataModule = TeldatiaModuleManager.FindModule<DataModule>();
        IPlayerService playerService = dataModule.playerService;

        playerService.playerId = playerInitPacket.playerId;
        playerService.Nickname = playerInitPacket.playerName;
        playerService.Level = playerInitPacket.playerLv;
        playerService.Exp = playerInitPacket.playerExp;
        playerService.SendGiftCount = playerInitPacket.sendGiftCount;
        playerService.vipLevel = playerInitPacket.vipLv;
        playerService.inviteCode = playerInitPacket.inviteCode;
        playerService.playerIconID = playerInitPacket.leaderPartnerId;
        playerService.playerIsNewAccount = playerInitPacket.isNewAccount;
        dataModule.arenaService.NextAddBPTime = playerInitPacket.nextAddBpTime;
        dataModule.buyItemService.BuyApCount = playerInitPacket.buyApTime;
        dataModule.buyItemService.BuyMoneyCount = playerInitPacket.buyMoneyTime;
        dataModule.playerService.DeleteFriendCount = playerInitPacket.deleteFriendCount;
        dataModule.friendService.deleteLimit = playerInitPacket.maxFriendLimit;
        // The AP recovery timer starts from the server's last-add time, so recovery continues from
        // where it stood on the server.
        TeldatiaModuleManager.apRecoverModule.SetLastAddApTime(playerInitPacket.lastAddApTime);
        
        GetBattleHelperListPacket battleHelperListPacket = new GetBattleHelperListPacket();
        View.SendPacketToServer<GetBattleHelperListPacketRes>(
            battleHelperListPacket,
            TeldatiaModuleManager.dataModule.battleService.OnReceiveGetBattleHelperListToDo,
            false
        );

        OnInitEnd(PacketType.PlayerInitPacket);
    }

    // 背包初始化封包
    private void OnBagInitPacket(BagInitPacket packet)
    {
        IBagService bagService = TeldatiaModuleManager.dataModule.bagService;
        bagService.InitBag(packet.items);
        OnInitEnd(PacketType.BagInitPacket);
    }

    // 夥伴初始化封包
    private void OnPartnerInitPacket(PartnerInitPacket packet)
    {
        DataModule dataModule = TeldatiaModuleManager.FindModule<DataModule>();
        IPartnerService partnerService = dataModule.partnerService;
        // The incoming collection replaces the partner array outright instead of being merged into
        // it.
        partnerService.partners = packet.partners.ToArray();
        OnInitEnd(PacketType.PartnerInitPacket);
    }
       
    // 朋友初始化封包
    private void OnFriendInitPacket(FriendInitPacket friendInitPacket)
    {
        // Any nonzero newHint becomes true; clearing hasRequestedFriendList makes the friend list
        // count as not yet requested in this session.
        TeldatiaModuleManager.dataModule.friendService.newHint 
            = friendInitPacket.newHint == 0 ? false : true;
        TeldatiaModuleManager.dataModule.friendService.hasRequestedFriendList = false;
        OnInitEnd(PacketType.FriendInitPacket);
    }

    // 扭蛋初始化封包
    private void OnKachaInitPacket(KachaInitPacket kachaInitPacket)
    {
        DataModule dataModule = TeldatiaModuleManager.dataModule;
        dataModule.kachaService.MergeKachaInitPacket(kachaInitPacket);
        OnInitEnd(PacketType.KachaInitPacket);
    }
    
    /// <summary>
    /// Replaces the cached treasure list with the server's and marks bit 5 in the init mask.
    /// </summary>
    private void OnTreasureInitPacket(TreasureInitPacket treasureInitPacket_)
    {
        TeldatiaModuleManager.dataModule.treasureService.Treasures = treasureInitPacket_.treasures;
        OnInitEnd(PacketType.TreasureInitPacket);
    }
    
    /// <summary>
    /// When the server reported backtracking, the local mail cache is cleared first so mails kept
    /// from the rolled-back state are dropped before new ones are merged in.
    /// </summary>
    private void OnMailInitPacket(MailInitPacket mailInitPacket)
    {
        IMailService mailService = TeldatiaModuleManager.dataModule.mailService;
        if (serverBacktracking)
        {
            mailService.CleanLocalData();
        }
        // This count can still be overwritten: SetMailInitPacket writes the merged list through
        // SetLocalMailList, which resets RemoteMailCount to the local count. With 5 remote and 3
        // new mails merged into 2 cached mails, the value ends at the merged list's size rather
        // than 5.
        mailService.RemoteMailCount = mailInitPacket.alreadySendMailAmount;
        if (mailInitPacket.newMails.Count > 0)
        {
            mailService.SetMailInitPacket(mailInitPacket.newMails);
        }
        OnInitEnd(PacketType.MailInitPacket);
        TeldatiaDebug.Log("初始化信件數:" + mailInitPacket.alreadySendMailAmount + "新信件數量" + mailInitPacket.newMails.Count + "本地端數量" + mailService.GetLacalMailCount());
    }

    // 裝備初始化封包
    private void OnEquipmentInitPacket(EquipmentInitPacket equipmentInitPacket)
    {
        TeldatiaModuleManager.dataModule.equipService.Equipments = equipmentInitPacket.equipments;
        OnInitEnd(PacketType.EquipmentInitPacket);
    }

    // 教學初始化封包
    private void OnTutorialInitPacket(TutorialInitPacket tutorialInitPacket)
    {
        dataModule.tutorialService.Init(tutorialInitPacket.progressId, tutorialInitPacket.advancedId);
        OnInitEnd(PacketType.TutorialInitPacket);
    }

    // 能力初始化封包
    private void OnAngelEyeInitPacket(AngelEyeInitPacket angelEyeInitPacket)
    {
        TeldatiaModuleManager.dataModule.angelEyeService.AngelEyeInit(angelEyeInitPacket);
        OnInitEnd(PacketType.AngelEyeInitPacket);
    }

    // 初始化跑馬燈
    private void OnDefaultMarqueeInitPacket(DefaultMarqueeInitPacket marqueeInitPacket)
    {
        // Default marquees are appended through the marquee module as an array copy of the
        // packet's list.
        TeldatiaModuleManager.marqueeModule.AddMarquees(marqueeInitPacket.defaultMarquees.ToArray());
        OnInitEnd(PacketType.DefaultMarqueeInitPacket);
    }
    
    /// <summary>
    /// League setup is left to the league service; this handler only forwards the packet and marks
    /// bit 12.
    /// </summary>
    private void OnLeagueInitPacket(LeagueInitPacket leaguePacket)
    {
        TeldatiaModuleManager.dataModule.leagueService.OnInitializePacket(leaguePacket);
        OnInitEnd(PacketType.LeagueInitPacket);
    }
    
    /// <summary>
    /// Replaces the holy treasure list with the server's copy and marks bit 13.
    /// </summary>
    private void OnHolyTreasureInitPacket(HolyTreasureInitPacket holyTreasureInitPacket)
    {
        TeldatiaModuleManager.dataModule.holyTreasureService.HolyTreasures = holyTreasureInitPacket.holyTreasures;
        OnInitEnd(PacketType.HolyTreasureInitPacket);
    }

    // 價值禮包初始化封包
    private void OnPackageSystemInitPacket(ValuePackageInitPacket valuePackageInitPacket)
    {
        TeldatiaModuleManager.dataModule.packageSystemService.OnInitializePacket(valuePackageInitPacket);
        OnInitEnd(PacketType.ValuePackageInitPacket);
    }
    
    // 新手任務初始化封包
    private void OnBeginnerMissionPacket(RookieMissionInitPacket rookieMissionInitPacket)
    {
        TeldatiaModuleManager.dataModule.beginnerMissionService.OnInitializePacket(rookieMissionInitPacket);
        OnInitEnd(PacketType.RookieMissionInitPacket);
    }

    // 時間同步
    private void OnSyncServerTimesPacket(SyncServerTimesPacket syncServerTimesPacket)
    {
        // Server time is set during init; SyncServerTimesPacket also stays registered at priority
        // 1 afterwards, so later packets of that type go through this handler as well.
        TeldatiaModuleManager.timeModule.SetServerTime(syncServerTimesPacket.times);
        OnInitEnd(PacketType.SyncServerTimesPacket);
    }

    private void OnInitEndPacket(InitEndPacket initEndPacket)
    {
    }
    /// <summary>
    /// Each packet type maps to one bit, and OR-ing makes duplicates harmless: receiving bag init
    /// twice still sets only bit 0. For example, bag (bit 0 = 1) and player (bit 3 = 8) give a mask
    /// of 9, far short of 0xFFFF = 65535, so the method returns early until all sixteen bits are
    /// set.
    /// </summary>
    private void OnInitEnd(PacketType packetType)
    {
        switch (packetType)
        {
            case PacketType.BagInitPacket:              isInitPacketReceived |= (0x1L << 0); break;
            case PacketType.PartnerInitPacket:          isInitPacketReceived |= (0x1L << 1); break;
            case PacketType.FriendInitPacket:           isInitPacketReceived |= (0x1L << 2); break;
            case PacketType.PlayerInitPacket:           isInitPacketReceived |= (0x1L << 3); break;
            case PacketType.KachaInitPacket:            isInitPacketReceived |= (0x1L << 4); break;
            case PacketType.TreasureInitPacket:         isInitPacketReceived |= (0x1L << 5); break;
            case PacketType.MailInitPacket:             isInitPacketReceived |= (0x1L << 6); break;
            case PacketType.SyncServerTimesPacket:      isInitPacketReceived |= (0x1L << 7); break;
            case PacketType.EquipmentInitPacket:        isInitPacketReceived |= (0x1L << 8); break;
            case PacketType.TutorialInitPacket:         isInitPacketReceived |= (0x1L << 9); break;
            case PacketType.AngelEyeInitPacket:         isInitPacketReceived |= (0x1L << 10); break;
            case PacketType.DefaultMarqueeInitPacket:   isInitPacketReceived |= (0x1L << 11); break;
            case PacketType.LeagueInitPacket:           isInitPacketReceived |= (0x1L << 12); break;
            case PacketType.HolyTreasureInitPacket:     isInitPacketReceived |= (0x1L << 13); break;
            case PacketType.ValuePackageInitPacket:     isInitPacketReceived |= (0x1L << 14); break;
            case PacketType.RookieMissionInitPacket:    isInitPacketReceived |= (0x1L << 15); break;
            default: break;
        }

        // Once the mask is full it stays full, so any later init packet in the same session runs
        // the steps below again; the callbacks have already been cleared, but notifications are
        // rescheduled and another flip-game packet is sent.
        if(isInitPacketReceived != 0xFFFF) return;
        IsLoginToServer = true;

        if (initPacketCompletedEvent != null) {
            initPacketCompletedEvent();
        }
        initPacketCompletedEvent = null;

        if (AskReorganizeDataEvent != null) {
            AskReorganizeDataEvent();
        }
        AskReorganizeDataEvent = null;

        TeldatiaLocalNotification.Schdule();
        SendFlipGamePacket();
    }

    /// <summary>
    /// Sends the locally stored mini-game value to the server and then resets the stored value to
    /// 0, so the same amount is not reported again on the next login.
    /// </summary>
    public void SendFlipGamePacket()
    {
        var packet = new FlipGamePacket();
        packet.count = LoginData.GetMiniGameCurrentEcoin();
        TeldatiaModuleManager.networkModule.SendPacket(packet, true);
        LoginData.SetMiniGameCurrentEcoin(0);
    }

    /// <summary>
    /// Set both when the init sequence completes and when a server has been chosen after an earlier
    /// successful login.
    /// </summary>
    public bool IsLoginToServer { get; set; }

    /// <summary>
    /// 選完伺服器並且有成功登入過
    /// </summary>
    public override void OnLoginSelectServer()
    {
        IsLoginToServer = true;
    }

    /// <summary>
    /// Runs a blank reorganize broadcast through the same path the server broadcast takes,
    /// including the wait for the battle to end.
    /// </summary>
    public void TestAskReco()
    {
        AskReorganizeDataPacketBc askBC = new AskReorganizeDataPacketBc();
        AskReorganizeData(askBC);
    }

    // 請求重整的時候先確定玩家有沒有戰鬥中
    private IEnumerator WaitingForRecorganize()
    {
        // The player service is read once; the loop then checks the battle flag each frame, and a
        // null service skips the wait entirely.
        IPlayerService playerService = TeldatiaModuleManager.FindModule<DataModule>().playerService;
        while (playerService != null && playerService.IsBatting){
            yield return null;
        }
        ReorganizeData();
    }

    //切換跨服到其他伺服
    private Action<int> SwitchServerFinishedCallback;

    /// <summary>
    /// Stores the caller's callback in SwitchServerFinishedCallback and then starts the server
    /// lookup for the given system id.
    /// </summary>
    public void SwitchToOtherServer(SystemIdEnum systemId, Action<int> switchCallback)
    {
        SwitchServerFinishedCallback = switchCallback;

        GetSystemIdEnumIpAndPort(systemId);
    }

    // 跨服用變數
    private string otherServerIp;
    private int    otherServerPort;
    /// <summary>
    /// Set from the latest login response and read by OnMailInitPacket to decide whether to clear
    /// the local mail cache.
    /// </summary>
    private bool serverBacktracking;
}
