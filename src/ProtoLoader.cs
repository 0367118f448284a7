using System;
using System.IO;

/// <summary>
/// Turns packet objects into protobuf bytes and back with protobuf-net. MOMNetwork uses it for the
/// body of each frame.
/// </summary>
public static class ProtoLoader
{
    public static byte[] serializeProtoObject(object obj)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            ProtoBuf.Serializer.NonGeneric.Serialize(stream, obj);
            return stream.ToArray();
        }
    }

    /// <summary>
    /// A null type (a packet type the client does not know) gives null, which the read loop
    /// reports as PACKET_NOT_DEFINE.
    /// </summary>
    public static object deserializeProtoObject(Type type, byte[] bytes)
    {
        if (type == null)
        {
            return null;
        }

        using (MemoryStream stream = new MemoryStream(bytes))
        {
            return ProtoBuf.Serializer.NonGeneric.Deserialize(type, stream);
        }
    }
}
