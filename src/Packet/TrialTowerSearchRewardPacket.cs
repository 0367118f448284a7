/*
 * Defines an empty protobuf-net message named TrialTowerSearchRewardPacket with no fields of its
 * own; unknown tags from the wire are held in extensionObject for reserialization.
 */
namespace Packet {
    using System;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoBuf.ProtoContract(Name="TrialTowerSearchRewardPacket")]
    public class TrialTowerSearchRewardPacket : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
