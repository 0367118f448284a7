/*
 * Defines an empty protobuf-net message named TrialTowerStartSearchPacket with no fields of its
 * own; unknown tags from the wire are held in extensionObject and written back on reserialization.
 */
namespace Packet {
    using System;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoBuf.ProtoContract(Name="TrialTowerStartSearchPacket")]
    public class TrialTowerStartSearchPacket : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
