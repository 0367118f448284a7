/*
 * Returns a list of LeagueApplicantInfo sub-messages under tag 1 together with a required error
 * code under tag 2. An empty list writes nothing for tag 1, while the error code is always
 * present.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueJoinListPacketRes")]
    public class LeagueJoinListPacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Getter-only and readonly, so the list exists from construction and decoding appends to
        /// it. To change its contents, use Clear and Add, since the list cannot be reassigned.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.LeagueApplicantInfo> _applicants = new global::System.Collections.Generic.List<global::Packet.LeagueApplicantInfo>();
        private int _errorCode;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"applicants", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.LeagueApplicantInfo> applicants
        {
            get { return _applicants; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
