/*
 * Record of one activity's contribution standing and the element type of
 * ChartsGetMyContributionPacketRes.myActivityInfos. It holds globalContribution, myContribution
 * and myRemainContribution totals, hasGlobalReward stored as an int rather than a bool, myRank and
 * the activityId. Every field is required, so each record always carries all six values, even when
 * they are zero.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChartsMyActivityInfo")]
    public class ChartsMyActivityInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The contribution totals are 32-bit, so sums beyond int range cannot be represented in
        /// this message.
        /// </summary>
        private int _globalContribution;
        /// <summary>
        /// An int, not a bool, so any value can arrive; this class does not limit it to zero and
        /// one.
        /// </summary>
        private int _hasGlobalReward;
        private int _myContribution;
        private int _myRank;
        private int _myRemainContribution;
        /// <summary>
        /// Declared last and tagged 6, this is the only long in the record; it still travels as a
        /// varint like the int fields.
        /// </summary>
        private long _activityId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"globalContribution", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int globalContribution
        {
            get { return _globalContribution; }
            set { _globalContribution = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"hasGlobalReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int hasGlobalReward
        {
            get { return _hasGlobalReward; }
            set { _hasGlobalReward = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"myContribution", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int myContribution
        {
            get { return _myContribution; }
            set { _myContribution = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"myRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int myRank
        {
            get { return _myRank; }
            set { _myRank = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"myRemainContribution", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int myRemainContribution
        {
            get { return _myRemainContribution; }
            set { _myRemainContribution = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"activityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long activityId
        {
            get { return _activityId; }
            set { _activityId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
