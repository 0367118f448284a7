/*
 * Defines an empty protobuf-net message named TrialTowerRewardEndPacket with no fields of its own;
 * any unknown tags read from the wire are kept in extensionObject and written back out.
 */
namespace Packet {
    using System;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoBuf.ProtoContract(Name="TrialTowerRewardEndPacket")]
    public class TrialTowerRewardEndPacket : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
