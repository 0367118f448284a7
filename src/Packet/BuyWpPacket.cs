/*
 * Defines a protobuf-net message with no declared fields; it serializes to an empty payload, and
 * any tags it receives go into the extension store.
 */
namespace Packet
{
    using System;

    [ProtoBuf.ProtoContract(Name="BuyWpPacket")]
    [Serializable]
    public class BuyWpPacket : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
