/*
 * Gives the count of mails already sent together with a list of new mails in one message.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MailInitPacket")]
    public class MailInitPacket : global::ProtoBuf.IExtensible
    {
        private int _alreadySendMailAmount;
        /// <summary>
        /// Never null, since it is read-only and created with the object; each incoming tag-2 entry
        /// is parsed as a Mail and appended, so reading into an instance that already holds mails
        /// adds to them instead of replacing them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.Mail> _newMails = new global::System.Collections.Generic.List<global::Packet.Mail>();
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Required, so a count of 0 is still written as key 0x08 and byte 0x00.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"alreadySendMailAmount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int alreadySendMailAmount
        {
            get { return _alreadySendMailAmount; }
            set { _alreadySendMailAmount = value; }
        }

        [global::ProtoBuf.ProtoMember(2, Name = @"newMails", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.Mail> newMails
        {
            get { return _newMails; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
