using System.Net;
using System.Net.Sockets;
using Com.Teldatia.Network;
using Xunit;

// MOMNetwork frames every packet as int32 size, int32 PacketType, then the protobuf body, and reads it
// back through GamePacket and ProtoLoader. A packet sent this way must come back as the same class with
// the same fields, or no request reaches the server and no reply reaches its handler.
public class PacketFrameTests
{
	// Opens MOMNetwork's protected frame methods to the test.
	private class FrameNetwork : MOMNetwork
	{
		public void Write(INetworkWriter writer, object packet)
		{
			WriteToStream(writer, packet);
		}

		public object Read(INetworkReader reader)
		{
			object packet;
			ReadFromStream(reader, out packet);
			return packet;
		}
	}

	[Fact]
	public void APacketWrittenThroughTheFrameReadsBackEqual()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		try
		{
			using (TcpClient client = new TcpClient())
			{
				client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
				using (TcpClient server = listener.AcceptTcpClient())
				{
					FrameNetwork network = new FrameNetwork();
					NetworkWriter writer = new NetworkWriter(client.GetStream());
					NetworkReader reader = new NetworkReader(server.GetStream());

					Packet.ChatGetMessagePacketRes sent = new Packet.ChatGetMessagePacketRes();
					sent.errorCode = -3;
					sent.messages.Add(new Packet.ChatMessage
					{
						chatChannelType = Packet.ChatChannelType.PRIVATE,
						message = "hello",
						speakTime = 1700000000123L,
						targetId = 42,
						speaker = new Packet.ChatMember { playerId = 7, nickname = "Ann", lv = 30, leaderPartnerId = 1001 }
					});
					Packet.LoginPacket second = new Packet.LoginPacket { openId = "id", token = "t", serverId = 2 };

					network.Write(writer, sent);
					network.Write(writer, second);

					Packet.ChatGetMessagePacketRes got = Assert.IsType<Packet.ChatGetMessagePacketRes>(network.Read(reader));
					Assert.Equal(-3, got.errorCode);
					Packet.ChatMessage message = Assert.Single(got.messages);
					Assert.Equal(Packet.ChatChannelType.PRIVATE, message.chatChannelType);
					Assert.Equal("hello", message.message);
					Assert.Equal(1700000000123L, message.speakTime);
					Assert.Equal(42, message.targetId);
					Assert.Equal(7, message.speaker.playerId);
					Assert.Equal("Ann", message.speaker.nickname);
					Assert.Equal(30, message.speaker.lv);
					Assert.Equal(1001, message.speaker.leaderPartnerId);

					// The next frame starts right after the first one's body.
					Packet.LoginPacket login = Assert.IsType<Packet.LoginPacket>(network.Read(reader));
					Assert.Equal("id", login.openId);
					Assert.Equal("t", login.token);
					Assert.Equal(2, login.serverId);
				}
			}
		}
		finally
		{
			listener.Stop();
		}
	}
}
