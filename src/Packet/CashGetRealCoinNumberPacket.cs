/*
 * Defines a protobuf-net message with no declared fields, so it serializes to zero bytes unless
 * extension data has been attached.
 */
namespace Packet
{
    using System;

    [ProtoBuf.ProtoContract(Name="CashGetRealCoinNumberPacket")]
    [Serializable]
    public class CashGetRealCoinNumberPacket : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
