/*
 * Holds a single required league id, written as a plain varint under tag 1 even when zero. Any
 * other tags in a received message are kept in the extension object rather than dropped.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueJoinAnswerPacketBc")]
    public class LeagueJoinAnswerPacketBc : global::ProtoBuf.IExtensible
    {
        private int _leagueId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"leagueId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int leagueId
        {
            get { return _leagueId; }
            set { _leagueId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
