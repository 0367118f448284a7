/*
 * Returns the mail list together with a server timestamp, with mails as repeated field 1 and
 * serverTime as field 2.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MailListPacketRes")]
    public class MailListPacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Created with the object and read-only, so callers add to it rather than replace it; an
        /// empty list writes no bytes.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.Mail> _mails = new global::System.Collections.Generic.List<global::Packet.Mail>();
        private long _serverTime;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"mails", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.Mail> mails
        {
            get { return _mails; }
        }

        /// <summary>
        /// A long sent as a varint with key 0x10; it is always written, so a reader finds it even
        /// when it is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"serverTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long serverTime
        {
            get { return _serverTime; }
            set { _serverTime = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
