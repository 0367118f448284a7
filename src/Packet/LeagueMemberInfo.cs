/*
 * Describes one league member as a protobuf message: lastLoginTime and partnerId are 64-bit,
 * level, player id and the two contribution counters are 32-bit, and the member's class is a
 * nested enum. Every numeric and enum field is required and always written; only the nickname is
 * optional and is omitted when empty. The enum is sent as its integer value, so the wire carries 0
 * to 3 rather than names.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueMemberInfo")]
    public class LeagueMemberInfo : global::ProtoBuf.IExtensible
    {
        private long _lastLoginTime;
        /// <summary>
        /// Uses the enum nested in this class, which is a different C# type from
        /// LeagueMyInfo.LeagueMemberClass even though both use values 0 to 3. Moving a value
        /// between the two needs an explicit cast.
        /// </summary>
        private global::Packet.LeagueMemberInfo.LeagueMemberClass _leagueMemberClass;
        private int _lv;
        /// <summary>
        /// Empty by default to match DefaultValue. An empty nickname is not written, and a missing
        /// tag leaves it empty after decoding.
        /// </summary>
        private string _nickname = "";
        private long _partnerId;
        private int _playerId;
        private int _todayContribution;
        private int _totalContribution;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"lastLoginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long lastLoginTime
        {
            get { return _lastLoginTime; }
            set { _lastLoginTime = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"leagueMemberClass", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::Packet.LeagueMemberInfo.LeagueMemberClass leagueMemberClass
        {
            get { return _leagueMemberClass; }
            set { _leagueMemberClass = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"lv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int lv
        {
            get { return _lv; }
            set { _lv = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"partnerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long partnerId
        {
            get { return _partnerId; }
            set { _partnerId = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"playerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerId
        {
            get { return _playerId; }
            set { _playerId = value; }
        }

        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"todayContribution", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int todayContribution
        {
            get { return _todayContribution; }
            set { _todayContribution = value; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"totalContribution", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int totalContribution
        {
            get { return _totalContribution; }
            set { _totalContribution = value; }
        }

        /// <summary>
        /// NORMAL is 0, so a freshly constructed member reports NORMAL until a value is assigned or
        /// decoded. The ProtoEnum values equal the C# values, so PRESIDENT travels as 1.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"LeagueMemberClass")]
        public enum LeagueMemberClass
        {
            [global::ProtoBuf.ProtoEnum(Name = @"NORMAL", Value = 0)]
            NORMAL = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"PRESIDENT", Value = 1)]
            PRESIDENT = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"VICE_PRESIDENT", Value = 2)]
            VICE_PRESIDENT = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"MEMBER", Value = 3)]
            MEMBER = 3
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
