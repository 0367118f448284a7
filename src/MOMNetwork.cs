/*
 * Frames game packets for the TCP connection: each packet is serialized by ProtoLoader and sent
 * after two big-endian 32-bit integers, a length and a packet type. Reading reverses this, with
 * GamePacket mapping the type to a class before deserializing. The constructor supplies the
 * Dispatcher that TeldatiaNetwork needs, and the INetwork members forward to the inherited ones.
 */
using Com.Teldatia.Network;
using Packet;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// 網路封包的傳送與接收方法，依照協定的格式做調整。
/// </summary>
public class MOMNetwork : TeldatiaNetwork, INetwork
{
    public MOMNetwork() : base()
    {
        dispatcher = new Com.Teldatia.Network.Dispatcher();
    }

    protected override int WriteToStream(INetworkWriter writer, object packet)
    {
        byte[] bytes = ProtoLoader.serializeProtoObject(packet);
        int type = (int)GamePacket.GetPacketType(packet);
        // The length counts the type field and payload but not itself; a 10-byte payload sends
        // length 14 and takes 18 bytes on the wire.
        int size = bytes.Length + 4;

        writer.Write(size); // 總長度 packet length field
        writer.Write(type); // 封包類型
        writer.Write(bytes);

        return 6 + 1 * bytes.Length;
    }

    protected override int ReadFromStream(INetworkReader reader, out object packet)
    {
        // Subtracting 4 removes the type field from the length, leaving the payload size.
        int size = reader.ReadInt32() - 4;
        int type = reader.ReadInt32();
        byte[] bytes = ReadPayload(reader, size);

        System.Type packetClass = GamePacket.GetType((PacketType)type);
        packet = ProtoLoader.deserializeProtoObject(packetClass, bytes);

        return 6 + 1 * bytes.Length;
    }

    private static byte[] ReadPayload(INetworkReader reader, int size)
    {
        // A negative payload size means the header is unusable; the exception reaches
        // Polling4Read, which disconnects.
        if (size < 0)
            throw new System.IO.IOException("Invalid packet length: " + size);

        // The payload is read in pieces of at most 8192 bytes; a 20000-byte payload is read as
        // 8192, 8192 and 3616.
        const int chunkSize = 8192;
        System.IO.MemoryStream buffer = new System.IO.MemoryStream();
        int remaining = size;
        while (remaining > 0)
        {
            byte[] part = reader.ReadBytes(System.Math.Min(chunkSize, remaining));
            // An empty piece means the stream has ended, so the loop stops and returns the bytes
            // received so far.
            if (part.Length == 0)
                break;
            buffer.Write(part, 0, part.Length);
            remaining -= part.Length;
        }
        return buffer.ToArray();
    }

    #region INetwork implements
    void INetwork.AddHook<T>(IFilter filter, System.Action<T> callback, int count)
    {
        AddHook<T>(filter, callback, count);
    }

    void INetwork.RemoveHook(string packetTypeName)
    {
        RemoveHook(packetTypeName);
    }

    void INetwork.RemoveAllHooks()
    {
        RemoveAllHooks();
    }

    void INetwork.Connect(string ip, int port)
    {
        Connect(ip, port);
    }

    void INetwork.Disconnect()
    {
        Disconnect();
    }

    void INetwork.SendPacket(object packet)
    {
        SendPacket(packet);
    }

    System.Action<bool> INetwork.ConnectResponse
    {
        get
        {
            return ConnectResponse;
        }

        set
        {
            ConnectResponse = value;
        }
    }

    System.Collections.Generic.List<Com.Teldatia.Network.Dispatcher.Hook> INetwork.GetAllHooks()
    {
        return GetAllHooks();
    }
    Dispatcher INetwork.dispatcher
    {
        get
        {
            return this.dispatcher;
        }
    }

    System.Action<MsgCode> INetwork.LogEvent
    {
        get
        {
            return LogEvent;
        }

        set
        {
            LogEvent = value;
        }
    }

    bool INetwork.IsConnected
    {
        get
        {
            return IsConnected;
        }
    }
    #endregion
}
