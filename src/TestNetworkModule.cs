using System;
using Packet;
using UnityEngine;

/// <summary>
/// The network module of the battle and co-op test scenes: a component with its own connection
/// to a test server, found by BaseAppBattle.GetNetwork and BaseApp.GetNetwork in place of the
/// game's NetworkModule. It has no reply deadlines and no server switching.
/// </summary>
public class TestNetworkModule : MonoBehaviour, INetworkModule
{
    private INetwork network;

    public Action OnConnectFailedEvent { get; set; }

    public void init()
    {
        if (network != null)
            return;
        network = new MOMNetwork();
        network.LogEvent = OnReceiveEvent;
    }

    void Awake()
    {
        init();
    }

    void OnDestroy()
    {
        Disconnect();
        network.LogEvent = null;
    }

    public bool IsConnected
    {
        get { return network.IsConnected; }
    }

    public void AddPacketHandler<T>(Action<T> callback, int count = 1)
    {
        PacketType pType = GamePacket.GetPacketType(typeof(T));
        network.AddHook<T>(new PacketTypeFilter(pType), callback, count);
    }

    public void RemovePacketHandler<T>()
    {
        PacketType pType = GamePacket.GetPacketType(typeof(T));
        network.RemoveHook(pType.ToString());
    }

    public void Connect(string ip, int port, Action<bool> callback)
    {
        network.ConnectResponse = callback;
        network.Connect(ip, port);
    }

    public void Disconnect()
    {
        Clean();
        if (network.IsConnected)
            network.Disconnect();
    }

    public void Clean()
    {
        network.RemoveAllHooks();
    }

    public void SendPacket(object packet, bool absolutelyAccuracy = true)
    {
        if (!IsConnected)
        {
            OnReceiveEvent(Com.Teldatia.Network.MsgCode.STREAM_READ_ERROR);
            return;
        }
        network.SendPacket(packet);
    }

    public void SendPacketWithoutTimeout(object packet)
    {
        SendPacket(packet, false);
    }

    public void SendPacket(object packet, PacketType pType)
    {
        SendPacket(packet, true);
    }

    public void OnServerMessageError(ServerMessagePacket packet)
    {
        Debug.LogError("ServerMessage : " + packet);
    }

    /// <summary>
    /// A test scene has a single server, so the battle server is the one connected.
    /// </summary>
    public void LoginToBattlerServer(Action<int> LoginResultCallback)
    {
        if (LoginResultCallback != null)
            LoginResultCallback(0);
    }

    public void LoginBackDefaultServer(Action<int> LoginBackResultCallback)
    {
        if (LoginBackResultCallback != null)
            LoginBackResultCallback(0);
    }

    private void OnReceiveEvent(Com.Teldatia.Network.MsgCode code)
    {
        TeldatiaDebug.Log("TestNetworkModule OnReceiveEvent:" + code);
        if (code == Com.Teldatia.Network.MsgCode.CONNECT_FAILED && OnConnectFailedEvent != null)
        {
            OnConnectFailedEvent();
        }
    }
}
