using System;
using System.Collections.Generic;

/// <summary>
/// Maps the packet classes of namespace Packet to PacketType and back. A PacketType value carries
/// the class name, so a new packet needs only its class and its PacketType value.
/// </summary>
public static class GamePacket
{
    private static readonly Dictionary<PacketType, Type> typeByPacketType = new Dictionary<PacketType, Type>();
    private static readonly Dictionary<Type, PacketType> packetTypeByType = new Dictionary<Type, PacketType>();

    static GamePacket()
    {
        foreach (PacketType packetType in Enum.GetValues(typeof(PacketType)))
        {
            Type type = typeof(GamePacket).Assembly.GetType("Packet." + packetType);
            if (type != null)
            {
                typeByPacketType[packetType] = type;
                packetTypeByType[type] = packetType;
            }
        }
    }

    /// <summary>
    /// Accepts a packet, its System.Type or its class name. Anything else gives PacketType.None.
    /// </summary>
    public static PacketType GetPacketType(object packet)
    {
        if (packet == null)
        {
            return PacketType.None;
        }

        Type type = packet as Type;
        if (type != null)
        {
            return GetPacketType(type);
        }

        string name = packet as string;
        if (name != null)
        {
            return GetPacketType(name);
        }

        return GetPacketType(packet.GetType());
    }

    public static PacketType GetPacketType(Type type)
    {
        PacketType packetType;
        if (type != null && packetTypeByType.TryGetValue(type, out packetType))
        {
            return packetType;
        }

        return PacketType.None;
    }

    public static PacketType GetPacketType(string name)
    {
        PacketType packetType;
        if (!string.IsNullOrEmpty(name) && Enum.TryParse(name, false, out packetType)
            && packetType.ToString() == name)
        {
            return packetType;
        }

        return PacketType.None;
    }

    /// <summary>
    /// The class of a packet type, or null for a type the client does not know.
    /// </summary>
    public static Type GetType(PacketType packetType)
    {
        Type type;
        if (typeByPacketType.TryGetValue(packetType, out type))
        {
            return type;
        }

        return null;
    }

    /// <summary>
    /// The reply of a request: the request's name plus "Res", e.g. LoginPacket gives LoginPacketRes.
    /// PacketType.None when the request has no reply type.
    /// </summary>
    public static PacketType GetResponseType(object request)
    {
        PacketType requestType = GetPacketType(request);
        if (requestType == PacketType.None)
        {
            return PacketType.None;
        }

        return GetPacketType(requestType + "Res");
    }
}
