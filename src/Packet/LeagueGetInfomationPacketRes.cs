/*
 * Defines a protobuf-net reply message of eight fields: an optional announcement string, required
 * int and long values, and optional LeagueInfo and LeagueMyInfo sub-messages. Field numbers 1 to 8
 * follow the alphabetical order of the names. Only these numbers identify fields on the wire, so
 * changing one breaks agreement with the peer that reads them.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueGetInfomationPacketRes")]
    public class LeagueGetInfomationPacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Empty by default, and skipped when empty because it matches DefaultValue and is not
        /// required.
        /// </summary>
        private string _announcement = "";
        private int _errorCode;
        /// <summary>
        /// Declared long, unlike feastOpenHour and foundation, so exp and totalContribution can
        /// exceed the int range.
        /// </summary>
        private long _exp;
        private int _feastOpenHour;
        private int _foundation;
        private global::Packet.LeagueInfo _leagueInfo = null;
        private global::Packet.LeagueMyInfo _myInfo = null;
        private long _totalContribution;
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"announcement", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string announcement
        {
            get { return _announcement; }
            set { _announcement = value; }
        }

        /// <summary>
        /// Every required field is written whether or not it is zero; TwosComplement makes each one
        /// a plain varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long exp
        {
            get { return _exp; }
            set { _exp = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"feastOpenHour", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int feastOpenHour
        {
            get { return _feastOpenHour; }
            set { _feastOpenHour = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"foundation", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int foundation
        {
            get { return _foundation; }
            set { _foundation = value; }
        }

        /// <summary>
        /// leagueInfo and myInfo default to null and are omitted while null, so a reader must
        /// expect either one to be missing.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"leagueInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.LeagueInfo leagueInfo
        {
            get { return _leagueInfo; }
            set { _leagueInfo = value; }
        }

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"myInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.LeagueMyInfo myInfo
        {
            get { return _myInfo; }
            set { _myInfo = value; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"totalContribution", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long totalContribution
        {
            get { return _totalContribution; }
            set { _totalContribution = value; }
        }

        /// <summary>
        /// Supplies the store for fields outside these eight, created only on request.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
