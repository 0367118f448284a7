/*
 * Defines the protobuf-net message for one floor's reward: a required floor number and an optional
 * reward package. It is nested as the Reward field of TrialTowerGetFloorRewardPacketRes. Fields
 * this type does not know are kept in the extension store when read and written back when the
 * object is serialized.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"TrialTowerFloorReward")]
    public class TrialTowerFloorReward : global::ProtoBuf.IExtensible
    {
        private int _floorId;
        private global::Packet.Package _rewardPackage = null;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"floorId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int floorId
        {
            get { return _floorId; }
            set { _floorId = value; }
        }

        /// <summary>
        /// This field is optional. A null package writes nothing, and a message without field 2
        /// reads back with rewardPackage still null.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"rewardPackage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Package rewardPackage
        {
            get { return _rewardPackage; }
            set { _rewardPackage = value; }
        }

        /// <summary>
        /// The extension store is created in the field only on demand, when createIfMissing is
        /// true, so a message with no unknown fields carries none.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
