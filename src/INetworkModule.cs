/*
 * Wraps connection, sending and typed packet handlers behind one contract. Handlers are added and
 * removed per packet type T, Connect reports a bool result, sends choose a timeout flag or a
 * PacketType, and logins to the battle and main servers report int results through callbacks.
 */
using System;
using Packet;

public interface INetworkModule {

  bool IsConnected { get; }

  Action OnConnectFailedEvent { get; set; }

  void AddPacketHandler<T>(Action<T> callback, int count = 1); // 設置封包回應(只接第一個)   
  void RemovePacketHandler<T>(); // 移除指定的封包回應

  void Connect(string ip, int port, Action<bool> callback); // 連線 [before*注意SendPacket有兩個同樣parameter的method，謹慎使用]

  void Disconnect();

  void Clean();

  // 送出封包 (默認TCP)
  void SendPacket(object packet, bool isTimeout = true);
  void SendPacketWithoutTimeout(object packet);

  // 送出封包 (注意：在PT_UDP封包下，適用延遲容忍高的封包，如示警，上線)
  void SendPacket(object packet, PacketType pType);

  void OnServerMessageError(ServerMessagePacket packet); // 處理Sever回傳的封包錯誤

  void LoginToBattlerServer(Action<int> LoginResultCallback); // 登入戰門伺服器

  void LoginBackDefaultServer(Action<int> LoginBackResultCallback); // LoginBack主伺服器
}
