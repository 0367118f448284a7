/*
 * A protobuf-net message carrying one optional inviteCode string as field 1, written as tag 0x0A,
 * a length and then the UTF-8 bytes.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetInviteRewardPacket")]
    public class GetInviteRewardPacket : global::ProtoBuf.IExtensible
    {
        private string _inviteCode = "";
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// An empty inviteCode equals DefaultValue and is not written at all, which leaves a
        /// zero-byte payload.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"inviteCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string inviteCode
        {
            get { return _inviteCode; }
            set { _inviteCode = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
