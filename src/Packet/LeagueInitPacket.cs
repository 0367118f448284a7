/*
 * Bundles a league's id, level and name with its research entries and an optional LeagueMyInfo,
 * all as one protobuf message. The id and level are always written, the name is dropped when
 * empty, and myInfo is dropped when null. A reader must therefore treat a null myInfo as absent.
 * The research list nests each LeagueResearch as a length-delimited sub-message under tag 4.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueInitPacket")]
    public class LeagueInitPacket : global::ProtoBuf.IExtensible
    {
        private int _leagueId;
        private int _leagueLevel;
        private string _leagueName = "";
        /// <summary>
        /// Never null and not replaceable. Decoding appends each received entry, so merging into an
        /// existing instance adds to the list rather than replacing it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.LeagueResearch> _leagueResearchs = new global::System.Collections.Generic.List<global::Packet.LeagueResearch>();
        /// <summary>
        /// Starts null and stays null after decoding when tag 5 is absent, so callers must check it
        /// before reading its fields.
        /// </summary>
        private global::Packet.LeagueMyInfo _myInfo = null;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"leagueId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int leagueId
        {
            get { return _leagueId; }
            set { _leagueId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"leagueLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int leagueLevel
        {
            get { return _leagueLevel; }
            set { _leagueLevel = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"leagueName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string leagueName
        {
            get { return _leagueName; }
            set { _leagueName = value; }
        }

        [global::ProtoBuf.ProtoMember(4, Name = @"leagueResearchs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.LeagueResearch> leagueResearchs
        {
            get { return _leagueResearchs; }
        }

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"myInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.LeagueMyInfo myInfo
        {
            get { return _myInfo; }
            set { _myInfo = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
