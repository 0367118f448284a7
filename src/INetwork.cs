/*
 * Low-level connection contract: connect and disconnect by IP and port, send packet objects, and
 * register typed callbacks with filters on a dispatcher, plus connect-result and log events.
 */
using System;
using System.Collections.Generic;
using Com.Teldatia.Network;

public interface INetwork {
	Action<bool> ConnectResponse { get; set; }

	Dispatcher dispatcher { get; }

	Action<MsgCode> LogEvent { get; set; }

	bool IsConnected { get; }

	void AddHook<T>(IFilter filter, Action<T> callback, int count = 1);

	void RemoveHook(string packetTypeName);

	void RemoveAllHooks();

	void Connect(string ip, int port);

	void Disconnect();

	void SendPacket(object packet);

	List<Dispatcher.Hook> GetAllHooks();
}
