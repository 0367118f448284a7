/*
 * Declares server connection, with a callback for when the init packets complete.
 */
using System;

public interface ILoginService
{
	void Connect(Action initPacketCompletedEvent);

	void SendFlipGamePacket();

	bool IsLoginToServer { get; set; }

}
