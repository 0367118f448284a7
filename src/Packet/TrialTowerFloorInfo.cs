/*
 * Describes one floor of the trial tower. It has six required ints and longs: floorId, leaderId,
 * playerId, rank, vip and hasReward. It also has a repeated hpList of ints, an optional nickName
 * string and an optional rivalPartnerInfo message. Required members are always written. The two
 * optional members are left off when they equal their defaults, and hpList writes one tag-2 entry
 * per int.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"TrialTowerFloorInfo")]
    public class TrialTowerFloorInfo : global::ProtoBuf.IExtensible
    {
        private int _floorId;
        /// <summary>
        /// The list is readonly and created up front, so hpList is never null and is filled with
        /// Add. It is not packed, so five HP values cost five keys plus five varints.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _hpList = new global::System.Collections.Generic.List<int>();
        private long _leaderId;
        /// <summary>
        /// Initialized to "" to match DefaultValue(""). An empty name is not written, and a message
        /// without tag 4 leaves nickName empty rather than null.
        /// </summary>
        private string _nickName = "";
        private int _playerId;
        private int _rank;
        /// <summary>
        /// Starts null and stays null when tag 7 is absent, so readers must check it before use.
        /// </summary>
        private global::Packet.RivalPartnerInfo _rivalPartnerInfo = null;
        private int _vip;
        private int _hasReward;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"floorId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int floorId
        {
            get { return _floorId; }
            set { _floorId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, Name = @"hpList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> hpList
        {
            get { return _hpList; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"leaderId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long leaderId
        {
            get { return _leaderId; }
            set { _leaderId = value; }
        }

        /// <summary>
        /// Only a non-empty name costs bytes on the wire: one key, a length prefix and the UTF-8
        /// text.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"nickName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string nickName
        {
            get { return _nickName; }
            set { _nickName = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"playerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerId
        {
            get { return _playerId; }
            set { _playerId = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int rank
        {
            get { return _rank; }
            set { _rank = value; }
        }

        /// <summary>
        /// A null value writes nothing, while a set value is written as a length-delimited
        /// sub-message under tag 7.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"rivalPartnerInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.RivalPartnerInfo rivalPartnerInfo
        {
            get { return _rivalPartnerInfo; }
            set { _rivalPartnerInfo = value; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"vip", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int vip
        {
            get { return _vip; }
            set { _vip = value; }
        }

        /// <summary>
        /// hasReward is an int rather than a bool, with no range check here. With tag 9, its key
        /// byte is 0x48 (9 shifted left by three, wire type 0).
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"hasReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int hasReward
        {
            get { return _hasReward; }
            set { _hasReward = value; }
        }

        /// <summary>
        /// Keeps fields with unknown tags so that re-serializing the object writes them back out
        /// unchanged.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
