/*
 * Holds the current player's standing in a league: two boolean flags, a member class and a count
 * of remaining task times, all required and always written. The booleans travel as varints 0 or 1.
 * The nested enum repeats the values of LeagueMemberInfo's enum but is its own type.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueMyInfo")]
    public class LeagueMyInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Both flags default to false, and protobuf-net still writes them because the fields are
        /// required.
        /// </summary>
        private bool _isStudyResearch;
        private bool _isWorshiped;
        /// <summary>
        /// Defaults to NORMAL, value 0, until assigned or decoded. To compare it with
        /// LeagueMemberInfo.LeagueMemberClass, cast through int.
        /// </summary>
        private global::Packet.LeagueMyInfo.LeagueMemberClass _leagueMemberClass;
        private int _remainTaskTimes;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"isStudyResearch", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public bool isStudyResearch
        {
            get { return _isStudyResearch; }
            set { _isStudyResearch = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"isWorshiped", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public bool isWorshiped
        {
            get { return _isWorshiped; }
            set { _isWorshiped = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"leagueMemberClass", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::Packet.LeagueMyInfo.LeagueMemberClass leagueMemberClass
        {
            get { return _leagueMemberClass; }
            set { _leagueMemberClass = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"remainTaskTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int remainTaskTimes
        {
            get { return _remainTaskTimes; }
            set { _remainTaskTimes = value; }
        }

        /// <summary>
        /// The values match LeagueMemberInfo.LeagueMemberClass one for one, so a cast through int
        /// maps PRESIDENT 1 to PRESIDENT 1. If either enum changes alone, that cast would no longer
        /// line up.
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
