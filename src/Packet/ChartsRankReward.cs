/*
 * Holds one reward tier: a rank range given by startRank and endRank, plus the ItemAmount entries
 * granted for it. Both bounds are required, so they are written on every serialize, even when they
 * are zero.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChartsRankReward")]
    public class ChartsRankReward : global::ProtoBuf.IExtensible
    {
        private int _endRank;
        /// <summary>
        /// This list is readonly and created empty, so rewards is never null. Deserializing appends
        /// each received entry to it, and an empty list writes nothing under tag 2.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.ItemAmount> _rewards = new global::System.Collections.Generic.List<global::Packet.ItemAmount>();
        private int _startRank;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"endRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int endRank
        {
            get { return _endRank; }
            set { _endRank = value; }
        }

        [global::ProtoBuf.ProtoMember(2, Name = @"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.ItemAmount> rewards
        {
            get { return _rewards; }
        }

        /// <summary>
        /// The class keeps no relation between startRank and endRank, so a pair such as 5 and 1 is
        /// sent exactly as set.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"startRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int startRank
        {
            get { return _startRank; }
            set { _startRank = value; }
        }

        /// <summary>
        /// Lets protobuf-net store fields this contract does not declare. The store is created only
        /// when createIfMissing is true, so unknown tags survive a read followed by a rewrite.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
