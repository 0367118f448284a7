/*
 * Returns a required error code and a repeated list of LeagueInfo sub-messages under tag 2. An
 * empty list contributes no bytes, and each entry is length-delimited.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueSearchPacketRes")]
    public class LeagueSearchPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// Created once and never reassigned, so it is never null. The getter exposes this same
        /// instance, so both decoding and callers fill it with Add.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.LeagueInfo> _leagues = new global::System.Collections.Generic.List<global::Packet.LeagueInfo>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(2, Name = @"leagues", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.LeagueInfo> leagues
        {
            get { return _leagues; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
