/*
 * Wraps an INetwork connection for the game: requests are sent through it, one-shot response
 * handlers are keyed by packet type, and each request that expects a reply gets a deadline that
 * Update polls every frame. ReceivePacket is attached to the dispatcher's global hook, so each
 * incoming packet resolves the earliest-added pending deadline of its type; an expired deadline, a
 * send without a connection or a stream error ends in a disconnection dialog. For the
 * territory-war battle, the main connection is parked in network_temp while network points at a
 * fresh battle connection, so existing send and hook calls reach the battle server until
 * DisconnectBattleServer or a failed connect restores it. Battle server addresses are requested
 * from the main server once and then cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Com.Teldatia.Network;
using Packet;
using UnityEngine;

/// <summary>
/// Matches a packet by its PacketType; Key is the enum name, the same string RemovePacketHandler
/// passes to RemoveHook, so a handler added for a type can be removed by that type alone.
/// </summary>
public class PacketTypeFilter : IFilter
{	
	public PacketTypeFilter(PacketType packetType)
	{
		this.PacketType = packetType;
	}
	public PacketType PacketType { get; private set; }
	
	public string Key 
	{ 
		get { return PacketType.ToString(); }
	}
	
	public bool DoFilter(object obj)
	{
		return GamePacket.GetPacketType(obj) == PacketType;
	}
}

public class NetworkModule : TeldatiaModule, INetworkModule
{
    /// <summary>
    /// The connection that every send, hook and connect call goes through; while a battle switch is
    /// active it is the battle connection, not the main one.
    /// </summary>
    public INetwork network;
    /// <summary>
    /// Holds the main connection while network points at the battle server; null when no switch is
    /// active.
    /// </summary>
    private INetwork network_temp;
    public INetwork network_battle;
    /// <summary>
    /// Set by Initialize and cleared in OnDestroy; the static SendPacketToServer falls back to the
    /// module manager when it is null.
    /// </summary>
    private static NetworkModule Inst = null;
    public System.Action OnConnectFailedEvent { get; set; }

    /// <summary>
    /// Non-null while a server switch is connecting, which makes SwitchServer refuse a second
    /// switch until OnReconnectFinished clears it.
    /// </summary>
    private Action<int> SwitchFinishedCallback;

    /// <summary>
    /// Only one pending caller is kept; a second GetBattleServerInfo before the response arrives
    /// replaces the first callback.
    /// </summary>
    private Action<string,int> GetBattleServerInfoBack;
    private Dictionary<SystemIdEnum, BattleServerInfo> BattleServerInfoList;
    #region 檢查封包timeout    
    public enum TimeoutCheckerStatus
    {
        Normal,
        //此封包將會無回應，提交忽略掉
        Removing,
    }

    /// <summary>
    /// One pending request: type is the expected response type and time is the realtimeSinceStartup
    /// deadline.
    /// </summary>
    public class TimeoutChecker
    {
        public PacketType	type;
        public float		time;
        public TimeoutCheckerStatus status;
    }
    #endregion
    #region 向主機取得戰鬥伺服器位置
    //(不同的專屬戰鬥系統會在不同的伺服器)
    //因為是向主機取得，故存在NetworkModule中而非LeagueModule
    public class BattleServerInfo
    {
        /// <summary>
        /// Empty IP and port -1 until a GetBattleServerInfoPacketRes fills them in.
        /// </summary>
        public string ServerIp = string.Empty;
        public int ServerPort = -1;
    }
    #endregion

    public List<TimeoutChecker> timeoutCheckerList { get; private set; }
    
    /// <summary>
    /// Builds the main connection and must run before other members, which dereference network and
    /// timeoutCheckerList. Unsubscribing before subscribing keeps ReceivePacket from being attached
    /// twice; DisconnectBattleServer also reruns this to build a fresh, unconnected main
    /// connection.
    /// </summary>
    public override IEnumerator Initialize()
    {
        timeoutCheckerList = new List<TimeoutChecker>();

        network = Config.useVirtualServer ? new VirtualServer() : new MOMNetwork();

        network.dispatcher.globalHook -= ReceivePacket;
        network.dispatcher.globalHook += ReceivePacket;

        network.LogEvent = OnReceiveEvent;
        
		Inst = this;
        
        yield break;
    }
    
    /// <summary>
    /// Disconnect runs first, so if a switch was active, network refers to the main connection
    /// again by the time its hook is removed.
    /// </summary>
    void OnDestroy()
    {
		Inst = null;
		Disconnect();
        network.dispatcher.globalHook -= ReceivePacket;
        network.LogEvent = null;
    }
    
    public bool IsConnected
    {
        get { return network.IsConnected; }
    }
    
    /// <summary>
    /// Registers callback for packets of T's type; count is passed to AddHook, and the static
    /// SendPacketToServer uses 1 for one-shot reply handlers.
    /// </summary>
    public void AddPacketHandler<T>(System.Action<T> callback, int count = 1)
    {
        PacketType pType = GamePacket.GetPacketType(typeof(T));
        
        network.AddHook<T>(new PacketTypeFilter(pType), callback, count);
    }
    
    public void RemovePacketHandler<T>()
    {
        PacketType pType = GamePacket.GetPacketType(typeof(T));

        network.RemoveHook(pType.ToString());
    }
    
    /// <summary>
    /// The callback is stored on whichever connection network currently is, so during
    /// SwitchServerRoutine it lands on the new battle connection.
    /// </summary>
    public void Connect(string ip, int port, System.Action<bool> callback)
    {
        network.ConnectResponse = callback;

        network.Connect(ip, port);
    }

    /// <summary>
    /// Tears down everything: the current connection, then, if a switch was active, the parked main
    /// connection, which also becomes network again so later calls still have a connection object;
    /// finally the battle connection loses its hooks and log handler.
    /// </summary>
    public void Disconnect()
    {
        Clean();

        network.Disconnect();
        if (network_temp != null)
        {
            network = network_temp;
            network_temp = null;
            Clean();
            network.Disconnect();
        }
        Disconnect_temp();
        Disconnect_battle();
    }

    void Disconnect_temp()
    {
        if (network_temp == null)
        {
            return;
        }

        if (network_temp.IsConnected)
        {
            network_temp.Disconnect();
        }

        network_temp.RemoveAllHooks();
        network_temp.LogEvent = null;

        network_temp = null;
    }
    void Disconnect_battle()
    {
        if (network_battle == null)
        {
            return;
        }

        if (network_battle.IsConnected)
        {
            network_battle.Disconnect();
        }

        // Hooks and the log handler are dropped so a discarded battle connection no longer calls
        // into this module.
        network_battle.RemoveAllHooks();
        network_battle.LogEvent = null;

        network_battle = null;
    }
    /// <summary>
    /// Unlike Disconnect, leaves network_temp and network_battle untouched; DisconnectBattleServer
    /// relies on this to close the battle link before restoring the main one.
    /// </summary>
    public void DisconnectOnlyNetwork()
    {
        Clean();
        network.Disconnect();
    }

    /// <summary>
    /// Pending deadlines are cleared along with the hooks, since no reply can arrive afterwards to
    /// resolve them.
    /// </summary>
    public void Clean()
    {
        network.RemoveAllHooks();
        ClearTimeoutCheckerList();
    }
    
    /// <summary>
    /// With no connection, the packet is dropped and the stream-read-error path runs, showing the
    /// disconnection dialog. With isTimeout, the response type is derived from the request's name
    /// and a deadline is added before sending.
    /// </summary>
    public void SendPacket(object packet, bool isTimeout = true)
    {
        if (!IsConnected)
        {
            OnReceiveEvent(Com.Teldatia.Network.MsgCode.STREAM_READ_ERROR);
            return;
        }

        if (isTimeout)
            SendPacket(packet, GetResponseType(packet), isTimeout);
        else
            SendPacketToServer(packet);
    }

    public void SendPacketWithoutTimeout(object packet)
    {
        SendPacket(packet, false);
    }

	/// <summary>
	/// Lets a caller name the response type when it does not follow the Res naming rule; this path
	/// does not check IsConnected.
	/// </summary>
	public void SendPacket(object packet, PacketType pType)
    {
        SendPacket(packet, pType, true);
    }

    /// <summary>
    /// PacketType.None means no response type was given or found, so no deadline is added.
    /// </summary>
    void SendPacket(object packet, PacketType pType, bool isTimeout)
    {
        if (isTimeout && pType != PacketType.None)
            AddTimeoutChecker(pType);

        SendPacketToServer(packet);
    }
    
    void SendPacketToServer(object packet)
    {
        network.SendPacket(packet);
    }

	/// <summary>
	/// Attached to the dispatcher's global hook, so it sees every incoming packet, not only those
	/// with a registered handler.
	/// </summary>
	public void ReceivePacket(object packet)
    {
        RemoveTimeoutChecker(packet);
    }

    /// <summary>
    /// Example: a packet sent at realtimeSinceStartup 10.0 with KEEP_ALIVE_TIMEOUT 15 gets a
    /// deadline of 25.0, and Update times out on the first frame at or after that. Real time is
    /// used, so changing Time.timeScale does not stretch the deadline.
    /// </summary>
    void AddTimeoutChecker(PacketType pType)
    {
        timeoutCheckerList.Add(new TimeoutChecker()
        {
            type = pType,
            time = Time.realtimeSinceStartup + ParameterData.Find(ParameterEnum.KEEP_ALIVE_TIMEOUT)
        });
    }

    /// <summary>
    /// Only the earliest-added Normal checker of that type is marked, so two outstanding requests
    /// of the same type need two responses. Marking instead of removing leaves the list unchanged
    /// here; Update deletes Removing entries.
    /// </summary>
    void RemoveTimeoutChecker(object obj)
    {
        PacketType pType = GamePacket.GetPacketType(obj);

        //移除該checker
        TimeoutChecker checker = timeoutCheckerList.FirstOrDefault(x => x.type == pType && x.status == TimeoutCheckerStatus.Normal);
        if (checker != null)
        {
            checker.status = TimeoutCheckerStatus.Removing;
        }
    }

    bool DoFilter(object obj)
    {
        return true;
    }

    /// <summary>
    /// Appends Res to the request's type name, so a request of type X expects a reply of type XRes,
    /// looked up by name.
    /// </summary>
    PacketType GetResponseType(object obj)
    {
        PacketType modelType = GamePacket.GetPacketType(obj);
        string responseTypeName = modelType.ToString() + "Res";

        return GamePacket.GetPacketType(responseTypeName);
    }

    /// <summary>
    /// Walks the list from the end so RemoveAt never shifts an entry not yet visited. On the first
    /// expired Normal checker it calls Timeout and stops, because Timeout disconnects and empties
    /// the list.
    /// </summary>
    void Update()
    {
        int i = timeoutCheckerList.Count;
        while (i > 0)
        {
            TimeoutChecker checker  = timeoutCheckerList[--i];
            switch (checker.status)
            {
                case TimeoutCheckerStatus.Normal:
                    if (checker.time <= Time.realtimeSinceStartup)
                    {
                        Timeout(checker.type);
                        return;
                    }
                    break;
                case TimeoutCheckerStatus.Removing:
                    timeoutCheckerList.RemoveAt(i);
                    break;
            }
        }
    }

    /// <summary>
    /// Public, so callers can trigger the same handling: the error dialog, then a full Disconnect
    /// that also clears all pending checkers.
    /// </summary>
    public void Timeout(PacketType packetType)
    {
        TeldatiaDebug.LogError("Timeout:" + packetType.ToString());
        OnReceiveEvent(MsgCode.STREAM_READ_ERROR);
        
        Disconnect();
    }

    /// <summary>
    /// Receives connection events through LogEvent from each INetwork created by Initialize or
    /// BattleServerInitialize; codes other than those listed are only logged.
    /// </summary>
    void OnReceiveEvent(MsgCode code)
    {
        TeldatiaDebug.Log("OnReceiveEvent:" + code);

        switch (code)
        {
            case MsgCode.CONNECT_FAILED:
                if (OnConnectFailedEvent != null)
                {
                    OnConnectFailedEvent();
                }
                break;
            
            case MsgCode.STREAM_WRITE_ERROR:
            case MsgCode.STREAM_READ_ERROR:
                // Clearing checkers stops Update from raising a second timeout on top of this
                // dialog; the dialog's button returns to the login view.
                ClearTimeoutCheckerList();
                LoadingAnimation.Close();
                NewMessageWindow.BasicHaveDepth(TeldatiaModuleManager.dataModule.GetGameText("WARNING"), TeldatiaModuleManager.dataModule.GetGameText("NETWORK_DISCONNECTION"), FrontView.Priority.Depth2000, false, () => { TeldatiaModuleManager.guiModule.ChangeViewToLogin(); }, TeldatiaModuleManager.dataModule.GetGameText("NETWORK_DISCONNECTION_BUTTON"), false);
                break;
        }
    }


    void ReconnectedCallback()
    {
        TeldatiaModuleManager.guiModule.ChangeViewToLogin();
    }
    
    /// <summary>
    /// Error code 0 shows nothing, and every other case except default drops the tutorial mask
    /// before opening a window. Whatever the code, ReceiveServerMessagePacket is broadcast
    /// afterwards with no payload.
    /// </summary>
    public void OnServerMessageError(ServerMessagePacket packet)
    {
        switch (packet.errorCode)
        {
            case 0:
                break;
            case 101:
                TutorialManager.SetMask(false);
                MessageWindow.OpenServerError(packet.errorCode);
                break;
            case 102:
                TutorialManager.SetMask(false);
                MessageWindow.OpenServerError(packet.errorCode);
                break;
            // Closes the loading animation and sends the player to login once the error window is
            // dismissed; the null check skips the view change when no GUI module exists.
            case 103:
                TutorialManager.SetMask(false);
                LoadingAnimation.Close();
                MessageWindow.OpenServerError(packet.errorCode, () =>
                {
                    IGUIModule guiModule = TeldatiaModuleManager.guiModule;
                    if (guiModule != null)
                    {
                        guiModule.ChangeViewToLogin();
                    }
                });
                break;
            // System locked: the window's button resets the homepage system-close state and goes
            // to the homepage.
            case 104:
                TutorialManager.SetMask(false);
                LoadingAnimation.Close();
                NewMessageWindow.BasicHaveDepth(
                    TeldatiaModuleManager.dataModule.GetGameText("SYSTEM_LOCKED_WINDOW_MESSAGE"),
                    TeldatiaModuleManager.dataModule.GetGameText("SYSTEM_LOCKED_WINDOW_TITLE"),
                    FrontView.Priority.DepthTop,
                    false,
                    () =>
                        {
                            TeldatiaModuleManager.dataModule.homepageService.ResetSystemCloseType();
                            TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
                        },
                    TeldatiaModuleManager.dataModule.GetGameText("SYSTEM_LOCKED_WINDOW_BUTTON"),
                    false);
                break;
            case 105:
                TutorialManager.SetMask(false);
                LoadingAnimation.Close();
                MessageWindow.OpenRepeatLoginWindow();
                break;
            // Confirming the window restarts from the logo scene through a coroutine.
            case 106:
                TutorialManager.SetMask(false);
                DataModule module = TeldatiaModuleManager.dataModule;
                NewMessageWindow.Basic(module.GetGameText("GT_001"), module.GetGameText("GT_002"), false, delegate
                {
                    TeldatiaThread.Start(GUIModule.GotoLogoScene());
                }, module.GetGameText("GT_003"), false);
                LoadingAnimation.Close();
                break;
            default:
                MessageWindow.OpenServerError(packet.errorCode);
                break;
        }
        TeldatiaModuleManager.eventModule.Boardcast(TeldatiaEventType.ReceiveServerMessagePacket, null);
    }

    /// <summary>
    /// Static entry point: the one-shot handler for T is registered before the request is sent, so
    /// a reply that arrives at once is not missed. When neither the cached instance nor the module
    /// manager provides a module, the packet is not sent and only a warning is logged.
    /// </summary>
    public static void SendPacketToServer<T>(object sendPacket, System.Action<T> responceEvent, bool isTimeout = true)
    {
        if (Inst == null)
        {
            Inst = (NetworkModule)TeldatiaModuleManager.networkModule;
            if (Inst == null)
            {
                TeldatiaDebug.LogWarning("發送封包時NetworkModule未建立完成");
                return;
            }
        }
        Inst.AddPacketHandler<T>(responceEvent, 1);
        Inst.SendPacket(sendPacket);
    }

    void ClearTimeoutCheckerList()
    {
        timeoutCheckerList.Clear();
    }

    #region 切換伺服器
    /// <summary>
    /// Returns false and does nothing when a switch is already in progress; otherwise the result
    /// code reaches switchFinishCallback through OnReconnectFinished.
    /// </summary>
    public bool SwitchServer(string ip,int port, Action<int> switchFinishCallback)
    {
        if (SwitchFinishedCallback != null)//防止重複轉移伺服器
            return false;
        SwitchFinishedCallback = switchFinishCallback;

        SwitchServerRoutine(ip, port);
        return true;
    }
    /// <summary>
    /// Always reports 0, since DisconnectBattleServer returns no failure.
    /// </summary>
    public bool SwitchBackServer(Action<int> switchFinishedCallback)
    {
        DisconnectBattleServer();
        if (switchFinishedCallback != null)
            switchFinishedCallback(0);

        return true;
    }
    /// <summary>
    /// Order matters: the main connection is parked before network is replaced, and network points
    /// at the battle connection before Connect, so the ConnectResponse callback and later packets
    /// go there.
    /// </summary>
    void SwitchServerRoutine(string ip , int port)
    {
        network_temp = network;
        if(network_battle!=null)
        {
            network_battle.Disconnect();
            network_battle = null;
        }

        BattleServerInitialize();
        network = network_battle;//讓packet都先送到新開的伺服器

        #region 重建連線
        Connect(ip, port, OnReconnectFinished);
        #endregion
    }

    /// <summary>
    /// On failure the main connection is put back and the battle one dropped; the caller gets 0 on
    /// success and -1 on failure, and clearing the callback allows the next switch.
    /// </summary>
    private void OnReconnectFinished(bool result)
    {
        if (result == false)
        {
            network = network_temp;
            network_temp = null;
            network_battle = null;
        }
        if (SwitchFinishedCallback != null)
        {
            SwitchFinishedCallback(result ? 0 : -1);
            SwitchFinishedCallback = null;
        }
    }
#endregion

    /// <summary>
    /// Mirrors Initialize for the battle connection, so its packets also resolve timeout checkers
    /// and its errors reach OnReceiveEvent.
    /// </summary>
    void BattleServerInitialize()
    {
        network_battle = Config.useVirtualServer ? new VirtualServer() : new MOMNetwork();

        network_battle.dispatcher.globalHook -= ReceivePacket;
        network_battle.dispatcher.globalHook += ReceivePacket;

        network_battle.LogEvent = OnReceiveEvent;
    }
    
    /// <summary>
    /// Closes whatever network is (the battle connection during a switch), then restores the parked
    /// main connection. With nothing parked, Initialize builds a new main connection, which starts
    /// unconnected.
    /// </summary>
    public void DisconnectBattleServer()
    {
        DisconnectOnlyNetwork();
        if (network_temp != null)
        {
            network = network_temp;
            network_temp = null;
        }
        else
        {
            StartCoroutine(Initialize());
        }

        if (network_battle != null)
        {
            network_battle.RemoveAllHooks();
            network_battle.Disconnect();
            network_battle = null;
        }
    }
    //向主機取得特定系統會去到的戰鬥伺服器位置
    public void GetBattleServerInfo(Action<string,int> returnCallback)
    {
        // The address is cached only under LEAGUE_TERRITORY_WAR; a cached entry answers at once
        // and no packet is sent.
        if(BattleServerInfoList!=null&&BattleServerInfoList.ContainsKey(SystemIdEnum.LEAGUE_TERRITORY_WAR)==true)
        {
            //已經得知則直接回傳
            if (returnCallback != null)
            {
                returnCallback(BattleServerInfoList[SystemIdEnum.LEAGUE_TERRITORY_WAR].ServerIp, BattleServerInfoList[SystemIdEnum.LEAGUE_TERRITORY_WAR].ServerPort);
            }
        }
        else
        {
            GetBattleServerInfoBack = returnCallback;
            GetBattleServerInfoPacket packet = new GetBattleServerInfoPacket();

            SendPacketToServer<GetBattleServerInfoPacketRes>(packet, GetBattleServerInfoRes);
        }
    }

    /// <summary>
    /// Inserts or overwrites the cached address, then calls the stored callback once and clears it.
    /// </summary>
    void GetBattleServerInfoRes(GetBattleServerInfoPacketRes resPacket)
    {
        if(BattleServerInfoList==null)
        {
            BattleServerInfoList = new Dictionary<SystemIdEnum, BattleServerInfo>();
        }
        if (BattleServerInfoList.ContainsKey(SystemIdEnum.LEAGUE_TERRITORY_WAR) == false)
        {
            BattleServerInfoList.Add(SystemIdEnum.LEAGUE_TERRITORY_WAR,new BattleServerInfo
            {
                ServerIp=resPacket.serverIp,
                ServerPort=resPacket.serverPort
            });
        }
        else
        {
            BattleServerInfoList[SystemIdEnum.LEAGUE_TERRITORY_WAR].ServerIp = resPacket.serverIp;
            BattleServerInfoList[SystemIdEnum.LEAGUE_TERRITORY_WAR].ServerPort = resPacket.serverPort;
        }
        if(GetBattleServerInfoBack!=null)
        {
            GetBattleServerInfoBack(
                BattleServerInfoList[SystemIdEnum.LEAGUE_TERRITORY_WAR].ServerIp, 
                BattleServerInfoList[SystemIdEnum.LEAGUE_TERRITORY_WAR].ServerPort);
        }
        GetBattleServerInfoBack = null;
    }

    /// <summary>
    /// Every battleType falls through to the same territory-war login packet, built from the
    /// player's id and server id. The reply's error code, 0 for success, is passed to resultAction.
    /// </summary>
    void LoginBattleServer(SystemIdEnum battleType,Action<int> resultAction)
    {
        DataModule dataModule = TeldatiaModuleManager.dataModule;
        LoginBattleServerPacket packet=null;
        switch (battleType)
        {
            default:
            case SystemIdEnum.LEAGUE_TERRITORY_WAR:
                packet = new LoginBattleServerPacket
                {
                    playerId = dataModule.playerService.playerId,
                    serverId = dataModule.playerService.serverId,
                };
                break;
        }
        SendPacketToServer<LoginBattleServerPacketRes>(packet, delegate(LoginBattleServerPacketRes resPacket)
        {
            if(resPacket.erroeCode==0)
            {
                TeldatiaDebug.Log("切換伺服器成功");
            }
            else
            {
                TeldatiaDebug.Log("切換伺服器失敗"+resPacket.erroeCode);
            }
            
            if (resultAction != null)
            {
                resultAction(resPacket.erroeCode);
            }
        });
    }

    //取得戰鬥伺服器位置後就去連線登入伺服器
    public void LoginToBattlerServer(Action<int> LoginResultCallback)
    {
        // Chain: fetch the address, switch network to it, then log in; LoginResultCallback gets -1
        // if the connection fails and the login error code otherwise.
        GetBattleServerInfo((string ip, int port) => { OnGetBattleServerInfoReturn(ip, port, LoginResultCallback); });
    }

    void OnGetBattleServerInfoReturn(string ip, int port,Action<int> LoginResultCallback)
    {
        TeldatiaDebug.LogWarning("領地戰伺服器位置:" + ip + ":" + port);

        // When a switch is already pending, SwitchServer returns false and this chain ends without
        // calling LoginResultCallback.
        SwitchServer(ip, port,(int result)=> { OnSwitchServerReturn(result, LoginResultCallback); });
    }

    void OnSwitchServerReturn(int result, Action<int> LoginResultCallback)
    {
        if(result==0)
        {
            //成功
            TeldatiaDebug.Log("重新連線成功");
            //登入伺服器
            LoginBattleServer(SystemIdEnum.LEAGUE_TERRITORY_WAR, (int errorCode) =>
            {
                if(errorCode==0)
                {
                    //登入成功
                    TeldatiaDebug.Log("登入伺服器成功");
                }
                else
                {
                    TeldatiaDebug.Log("登入伺服器失敗" + errorCode);
                }

                if (LoginResultCallback != null)
                {
                    LoginResultCallback(errorCode);
                }
            });
        }
        else
        {
            //失敗
            TeldatiaDebug.Log("重新連線失敗");
            if (LoginResultCallback != null)
            {
                LoginResultCallback(result);
            }
        }
    }
    //登入回原先伺服器
    public void LoginBackDefaultServer(Action<int> LoginBackResultCallback)
    {
        // SwitchBackServer reports 0 every time, so the failure branch is not reached through this
        // call.
        SwitchBackServer((int errorCode) => 
        {
            if (errorCode == 0)
            {
                TeldatiaDebug.Log("切換伺服器返回成功");
            }
            else
            {
                TeldatiaDebug.Log("切換伺服器返回失敗" + errorCode);
            }

            if (LoginBackResultCallback != null)
            {
                LoginBackResultCallback(errorCode);
            }
        });
    }
}
