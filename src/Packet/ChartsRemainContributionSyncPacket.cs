/*
 * Pairs an activityId with a remainContribution count. Both are required varint fields and are
 * written even when zero.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChartsRemainContributionSyncPacket")]
    public class ChartsRemainContributionSyncPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// activityId is a long on tag 1, so values beyond the int range survive the wire. Negative
        /// values cost ten bytes under TwosComplement.
        /// </summary>
        private long _activityId;
        private int _remainContribution;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"activityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long activityId
        {
            get { return _activityId; }
            set { _activityId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"remainContribution", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int remainContribution
        {
            get { return _remainContribution; }
            set { _remainContribution = value; }
        }

        /// <summary>
        /// Gives protobuf-net a place to keep undeclared fields, and creates it only when
        /// createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
