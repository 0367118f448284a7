/*
 * Drives the server-selection login screen. OnStart copies the stored sid and token into the
 * player service and starts SetDataRoutine. That routine fetches the announcement and the server
 * list, builds one list cell per server and preselects a server; isStarting blocks play until it
 * has finished. Pressing play re-downloads the version record and connects. On success,
 * OnConnectFinish starts service setup and chat syncs, and StartGamePlayRoutine then picks the
 * first view from tutorial progress. The chosen server id is saved in PlayerPrefs under
 * "last_login_server" and read back to order the list and to preselect a server.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LoginView : View
{

    private const string enterGameSound = "vic_2D025_16";

    /// <summary>
    /// One of these is picked at random each time the Live2D character is shown; touch lines come
    /// from the next array on each touch.
    /// </summary>
    private string[] touchToStartSound = new string[] { "vic_2D025_08", "vic_2D025_09", "vic_2D025_10", "vic_2D025_11" };
    private string[] touchLive2dSound = new string[] { "vic_2D025_12", "vic_2D025_13", "vic_2D025_14", "vic_2D025_15" };

    /// <summary>
    /// Set in Initialize and cleared on destroy; the Live2D touch callback reaches the view through
    /// it.
    /// </summary>
    private static LoginView inst;

    public GameObject ServerBox;
    public UILabel serverLoginText;

    public UIGrid grid;
    public GameObject cellOriginal;
    public StoryCharLive2D live2d;

    public ServerInfo_ListCell newServer;

    public UILabel noteLabel;

    /// <summary>
    /// Filled only by SetDataRoutine. Play and cell handling assume it holds at least one server.
    /// </summary>
    private ServerInfo[] serverList;

    /// <summary>
    /// isStarting is true while the server list loads, and isLoging from a play press until a
    /// connect failure. Either one makes OnClick_PlayGame ignore input.
    /// </summary>
    private bool isStarting;
    private bool isLoging;

    /// <summary>
    /// Set while the leave-game dialog from OnBack is open, so a second back press closes that
    /// dialog instead of opening another.
    /// </summary>
    private bool IsBackMessageShowing = false;

    /// <summary>
    /// Clears network module state and moves the data module back to its server-page state before
    /// the view starts.
    /// </summary>
    public override IEnumerator Initialize(object param)
    {
        inst = this;
        var networkModule = TeldatiaModuleManager.networkModule;
        if (networkModule != null)
            networkModule.Clean();

        TeldatiaModuleManager.dataModule.OnLogoutToServerPage();
        LoadingAnimation.Close();
        TutorialManager.SetMask(false);
        yield break;
    }

    protected override IEnumerator OnStart(object param)
    {
        var playerService = TeldatiaModuleManager.dataModule.playerService;
        playerService.sid = LoginData.sid;
        playerService.token = LoginData.token;

        TutorialManager.Inst.SetAsDefault();
        StartCoroutine(SetDataRoutine());

        yield break;
    }

    private IEnumerator SetDataRoutine()
    {
        isStarting = true;

        // Every failure path below shows a retry dialog whose button runs this whole routine again
        // from the announcement fetch. isStarting stays true until one run completes, so play
        // stays blocked until then.
        var www = new WWW(Config.AnnouncementURL);
        yield return www;
        if (www.error != null)
        {
            yield return null;
            var retryAction = new Action(() => StartCoroutine(SetDataRoutine()));
            NewMessageWindow.Basic(TeldatiaModuleManager.dataModule.GetGameText("WARNING"),
                                   TeldatiaModuleManager.dataModule.GetGameText("NETWORK_DISCONNECTION"),
                                   false,
                                   retryAction,
                                   TeldatiaModuleManager.dataModule.GetGameText("NETWORK_DISCONNECTION_BUTTON"),
                                   false);
            
            yield break;
        }

        var announcements = JsonConvert.DeserializeObject<List<Announcement>>(www.text);

        // Needs LoginData.versionInfo to be set. Only the first announcement matching its platform
        // and type is used, and finding none is handled the same way as a network error.
        var announcement = announcements.FirstOrDefault(x =>
            x.platform == LoginData.versionInfo.platform &&
            x.type == LoginData.versionInfo.type);

        if (announcement == null)
        {
            yield return null;

            NewMessageWindow.Basic(TeldatiaModuleManager.dataModule.GetGameText("WARNING"),
                                   TeldatiaModuleManager.dataModule.GetGameText("NETWORK_DISCONNECTION"),
                                   false,
                                   new Action(() => StartCoroutine(SetDataRoutine())),
                                   TeldatiaModuleManager.dataModule.GetGameText("NETWORK_DISCONNECTION_BUTTON"),
                                   false);

            yield break;
        }

        noteLabel.text = announcement.content;

        {
            var serverWww = new WWW(Config.ServerInfoURL);
            yield return serverWww;
            if (serverWww.error != null)
            {
                yield return null;

                NewMessageWindow.Basic(TeldatiaModuleManager.dataModule.GetGameText("WARNING"),
                                       TeldatiaModuleManager.dataModule.GetGameText("NETWORK_DISCONNECTION"),
                                       false,
                                       new Action(() => StartCoroutine(SetDataRoutine())),
                                       TeldatiaModuleManager.dataModule.GetGameText("NETWORK_DISCONNECTION_BUTTON"),
                                       false);
                yield break;
            }
            // In isNotCheck mode every server in the feed is listed, once per id and with its id
            // in the title, whatever its platform, type or status. Otherwise only Normal servers
            // of this platform and type are shown, with the last-played one first.
            if (LoginData.isNotCheck)
                serverList = GetAllServerInfo(serverWww.text);
            else
                serverList = GetServerList(GetPlatformServerInfo(serverWww.text));
        }

        // GetNewServer falls back to the first entry when there is no recommended Normal server,
        // so it expects at least one server.
        newServer.SetData(GetNewServer(serverList));

        foreach (var element in serverList)
        {
            // Each cell is a clone of the cellOriginal template. It is parented under the grid,
            // given unit scale and activated before its data is set.
            var cellui = Instantiate(cellOriginal).GetComponent<ServerInfo_ListCell>();
            cellui.transform.parent = grid.transform;
            cellui.transform.localScale = Vector3.one;
            cellui.gameObject.SetActive(true);
            cellui.SetData(element);
        }

        yield return null;

        // Reposition runs one frame after the cells were instantiated.
        grid.Reposition();
        // Applies the preselected server's ip, port and id to the player service before anything
        // else can pick one.
        SetServerText();
        ShowLive2D();

        TeldatiaModuleManager.audioMoule.PlayBGM("bgm_login", false);

        isStarting = false;
    }

    /// <summary>
    /// Removes the connect-failure handler that PlayGameRoutine adds, so a destroyed view is not
    /// called back.
    /// </summary>
    protected override void OverrideOnDestroy()
    {
        inst = null;
        var networkModule = TeldatiaModuleManager.networkModule;
        networkModule.OnConnectFailedEvent -= OnConnectFailed;
    }

    /// <summary>
    /// Shows the character on the back camera with a random greeting line; each touch afterwards
    /// sets a random touch line.
    /// </summary>
    private void ShowLive2D()
    {
        live2d.ShowLive2D(CameraBack.Inst.GetComponent<Camera>());
        live2d.SetSpeaker(inst.touchToStartSound[UnityEngine.Random.Range(0, inst.touchToStartSound.Length)]);
        live2d.OpenTouchMode(() => inst.live2d.SetSpeaker(inst.touchLive2dSound[UnityEngine.Random.Range(0, inst.touchLive2dSound.Length)]));
    }

    private ServerInfo[] GetPlatformServerInfo(string json)
    {
        return JsonConvert.DeserializeObject<List<ServerInfo>>(json).Where(x => x.platform == LoginData.versionInfo.platform && x.type == LoginData.versionInfo.type).ToArray();
    }

    /// <summary>
    /// Keeps one entry per id through the id-keyed Distinct overload. For example, title "A" with
    /// id "3" becomes "A(3)".
    /// </summary>
    private ServerInfo[] GetAllServerInfo(string json)
    {
        var serverInformations = JsonConvert.DeserializeObject<List<ServerInfo>>(json);

        var servers = serverInformations.Distinct(x=>x.id).ToArray();

        if (LoginData.isNotCheck)
            foreach (var server in servers)
                server.title = string.Format("{0}({1})",server.title, server.id);
            

        return servers;
    }

    /// <summary>
    /// Picks the first recommended server among the Normal ones. For example, if only a Stop server
    /// is recommended, the first server in the list is used instead, whatever its status.
    /// </summary>
    private ServerInfo GetNewServer(ServerInfo[] serverList)
    {
        var server = serverList.Where(x => x.status == VersionInfo.Status.Normal).FirstOrDefault(x => x.recommend);

        if (server == null)
            server = serverList.First();

        return server;
    }

    /// <summary>
    /// Keeps only Normal servers and moves the saved last-login server to the front. For example,
    /// with [a, b, c] and a saved id of c, the result is [c, a, b]. If the saved id is not among
    /// the Normal servers, the order is unchanged.
    /// </summary>
    private ServerInfo[] GetServerList(ServerInfo[] serverList)
    {
        var normalServers = serverList.Where(x => x.status == VersionInfo.Status.Normal).ToList();

        var server_id = PlayerPrefs.GetString("last_login_server", string.Empty);

        var lastPlay = normalServers.FirstOrDefault(x => x.id == server_id);

        if (lastPlay == null)
            return normalServers.ToArray();

        normalServers.Remove(lastPlay);
        normalServers.Insert(0, lastPlay);

        return normalServers.ToArray();
    }

    /// <summary>
    /// The fallback order is the saved id, then the first recommended server of any status, then
    /// the first entry. First throws on an empty list.
    /// </summary>
    private ServerInfo GetLastLoginServer(ServerInfo[] serverList)
    {
        var server_id = PlayerPrefs.GetString("last_login_server", string.Empty);

        var result = serverList.FirstOrDefault(x => x.id == server_id);

        if (result == null)
            result = serverList.FirstOrDefault(x => x.recommend);

        if (result == null)
            result = serverList.First();

        return result;
    }

    public void ToggleServerBox()
    {
        ServerBox.SetActive(!ServerBox.activeSelf);
    }

    /// <summary>
    /// Uses activeInHierarchy, so the box counts as hidden while a parent is inactive, even if
    /// ToggleServerBox left it active.
    /// </summary>
    public bool IsServerBoxShowing()
    {
        return ServerBox.activeInHierarchy;
    }

    public void OnClick_PlayGame()
    {
        if (isStarting || isLoging)
            return;

        // Plays on the server chosen by the same fallback as SetServerText, or on the last cell
        // the player clicked, since OnClickCell saves that id.
        var server = GetLastLoginServer(serverList);

        // Maintaining servers open the maintenance notice instead, unless isNotCheck is set.
        if (server.maintaining && !LoginData.isNotCheck)
        {
            OpenMaintainWindow();
            return;
        }

        // isLoging is cleared only by OnConnectFailed, so after a successful connect further play
        // presses stay ignored.
        isLoging = true;
        LoadingAnimation.Open(LoadingAnimationType.NoMask);

        StartCoroutine(PlayGameRoutine());
    }

    private IEnumerator PlayGameRoutine()
    {
        // Fetches the version list again for the same platform and version, which replaces
        // LoginData.versionInfo. Only a Normal status goes on to connect.
        yield return StartCoroutine(VersionInfo.Download(LoginData.versionInfo.platform, LoginData.versionInfo.version));
        if (LoginData.versionInfo.status == VersionInfo.Status.Normal)
        {
            live2d.StopSpeak();
            var networkModule = TeldatiaModuleManager.networkModule;
            // Subscribes before connecting, so a failure clears isLoging and closes the loading
            // animation.
            networkModule.OnConnectFailedEvent += OnConnectFailed;
            TeldatiaModuleManager.audioMoule.PlaySE(enterGameSound);
            TeldatiaModuleManager.dataModule.loginService.Connect(() => StartCoroutine(OnConnectFinish()));
        }
        else
        {
            // Any other status shows the version's message, and confirming returns to the logo
            // scene.
            Action BackLogo = () => TeldatiaThread.Start(GUIModule.GotoLogoScene());
            LogoAlertWindow.Open(LoginData.versionInfo.msg, BackLogo);
        }
    }

    private void OnConnectFailed()
    {
        isLoging = false;
        LoadingAnimation.Close();
    }

    private IEnumerator OnConnectFinish()
    {
        // The calls below start service setup without waiting for it. StartGamePlayRoutine later
        // polls flags such as IsMissionProgressInit to know when it is done.
        dataModule.OnLoginToServer();

        //舊的玩家會調用Initialize() 會在表上等待數值
        dataModule.infiniteService.GetInitInfo(InfiniteBattleService.InfoState.Empty);

        dataModule.missionService.MissionProgressInit();
        dataModule.achievementService.AchievementStateInit();
        dataModule.achievementService.AchievementEveryListInit();
        dataModule.dailyRewardServive.DailyRewardStateInit();
        dataModule.activityService.InitActivityHint();

        dataModule.trialService.GetTrialTowerInfo();

        dataModule.arenaService.CheckHomepageHint();

        dataModule.kachaService.UpdateKachaFreeTimer();

        TrackingSdkManager.Inst.TrackingLogin();
        dataModule.angelEyeService.InitGetGridData();

        // The chat syncs run one after another: global, league, the private blacklist, then
        // private messages. Only then is the private channel marked as initially loaded and the
        // active channel reset to global.
        ChatroomModule chatroomModule = TeldatiaModuleManager.chatroomModule;
        //同步公會聊天室
        yield return StartCoroutine(chatroomModule.SyncChatGetMessage(Packet.ChatChannelType.GLOBAL));
        //同步聯盟聊天室
        yield return StartCoroutine(chatroomModule.SyncChatGetMessage(Packet.ChatChannelType.LEAGUE));
        //同步私聊黑名單名單
        yield return StartCoroutine(chatroomModule.SyncChatGetBlacklist());
        //同步私聊
        yield return StartCoroutine(chatroomModule.SyncChatGetMessage(Packet.ChatChannelType.PRIVATE));
        chatroomModule.isPrivateGetInitializeMessage = true;
        chatroomModule.chatChannelType = Packet.ChatChannelType.GLOBAL;
        //如果以fb登入, 獲取邀請好友獎勵資訊
        if (SocialModule.IsFacebookLogining && dataModule.systemIdService.IsServerClosed( SystemIdEnum.FACEBOOK_REWARD) == false)
            TeldatiaModuleManager.dataModule.friendService.GetCommunityInviteFriendData();
        var tutorialService = dataModule.tutorialService;

        // Players on the first-story tutorial go straight into that story and skip
        // StartGamePlayRoutine.
        if (tutorialService.isFirstStoryTutorial)
            TeldatiaModuleManager.guiModule.WatchStory(TeldatiaModuleManager.dataModule.tutorialService.FindFirstStoryId());
        else
            yield return StartCoroutine(StartGamePlayRoutine());
    }

    /// <summary>
    /// Waits for mission progress and then checks tutorial progress. The first view is chosen in
    /// order: advanced battle tutorial, second story, homepage, and otherwise the mission system.
    /// </summary>
    private IEnumerator StartGamePlayRoutine()
    {
        var tutorialService = TeldatiaModuleManager.dataModule.tutorialService;
        while (!dataModule.missionService.IsMissionProgressInit)
            yield return null;

        tutorialService.CheckProgress();

        if (tutorialService.isAdvancedTutorial)
            TeldatiaModuleManager.guiModule.ChangeViewToBattleAdvanced(false);
        else if (tutorialService.isSecondStoryTutorial)
        {
            // The second-story path also waits for achievement state and the system-open state
            // before it looks up its mission.
            while (!dataModule.achievementService.IsAchievementStateInit)
                yield return null;

            while (!dataModule.homepageService.IsGetSystemOpenStateSuccess)
                yield return null;

            var mission = tutorialService.FindSecondMissionData();

            TeldatiaModuleManager.guiModule.ChangeViewToStory(mission, true);
        }
        else if (tutorialService.isHomepageLaunch)
        {
            // Only the homepage path logs into the social account.
            SocialModule.LoginSocialAccount();
            TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
        }
        else
            TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem(null);
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, including the saved server, the language choice and the
    /// per-sid coin counts.
    /// </summary>
    public void OnClearPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    private void SetServerText()
    {
        var server = GetLastLoginServer(serverList);

        var serverName = server.title;

        var playerService = TeldatiaModuleManager.dataModule.playerService;
        playerService.ip = server.ip;
        playerService.port = server.port;
        // int.Parse throws a FormatException if a server id is not numeric.
        playerService.serverId = int.Parse(server.id);

        SetServerName(serverName);
    }

    public void SetServerName(string name)
    {
        var message = TeldatiaLocalization.Get("LOGIN_TEXT_2");
        serverLoginText.text = string.Format(message, name);
    }

    /// <summary>
    /// A maintaining server shows the notice and changes nothing. Otherwise the pick is saved, so
    /// the next play press and the next screen visit both use it, and the player service is pointed
    /// at it.
    /// </summary>
    public void OnClickCell(ServerInfo_ListCell cellui)
    {
        if (cellui.serverInfo.maintaining && !LoginData.isNotCheck)
        {
            OpenMaintainWindow();
            return;
        }

        PlayerPrefs.SetString("last_login_server", cellui.serverInfo.id);
        var playerService = TeldatiaModuleManager.dataModule.playerService;
        playerService.ip = cellui.serverInfo.ip;
        playerService.port = cellui.serverInfo.port;
        playerService.serverId = int.Parse(cellui.serverInfo.id);

        SetServerName(cellui.serverInfo.title);

        ToggleServerBox();
    }

    /// <summary>
    /// A confirm window with no callbacks, drawn at Depth500 so it sits above the server box.
    /// </summary>
    private void OpenMaintainWindow()
    {
        MessageWindow.OpenByResources(MessageWindowTypeEnum.Confirm,
                              dataModule.GetGameText("SERVER_MAINTAIN_WINDOW_TITLE"),
                              dataModule.GetGameText("SERVER_MAINTAIN_WINDOW_MESSAGE"),
                              null,
                              string.Empty,
                              null,
                              false,
                              string.Empty,
                              " ",
                              depth: FrontView.Priority.Depth500);
    }

    /// <summary>
    /// Back presses are ignored while the server box is open. With the leave dialog open, a press
    /// closes it. Otherwise the dialog opens, and Cancel or leaving to the logo scene clear the
    /// flag.
    /// </summary>
    public override void OnBack()
    {
        if (IsServerBoxShowing())
            return;

        if (IsBackMessageShowing)
        {
            MessageWindow.Close();
            IsBackMessageShowing = false;
            return;
        }
        
        Action BackTitle = () =>
        {
            TeldatiaThread.Start(GUIModule.GotoLogoScene());
            IsBackMessageShowing = false;
        };
        Action Cancel = () => IsBackMessageShowing = false;

        IsBackMessageShowing = true;
        //離開遊戲
        NewMessageWindow.TwoButton(TeldatiaModuleManager.dataModule.GetGameText("LEAVE_GAME_TITLE"),
            TeldatiaModuleManager.dataModule.GetGameText("LEAVE_GAME_MESSAGE"),
            false,
            Cancel,
            BackTitle,
            TeldatiaModuleManager.dataModule.GetGameText("LEAVE_GAME_CONTINUE"),
            TeldatiaModuleManager.dataModule.GetGameText("LEAVE_GAME_LEAVE"));
    }

    /// <summary>
    /// Unity reports the Android back button as Escape, so hardware back also goes through OnBack.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            OnBack();
    }
}
