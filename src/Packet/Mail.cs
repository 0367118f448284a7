/*
 * Describes one mail as a repeated attachment list, text fields, sender, id, state and a timestamp
 * under tags 1 to 9. Required ints and longs are always written, while optional strings are
 * dropped when they equal their default. MailInitPacket and MailListPacketRes both carry lists of
 * these, so any change to the tag layout here affects both. The nested EMailState enum names two
 * values the int state field can hold.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Mail")]
    public class Mail : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Read-only and created with the object, so the list is never null; deserializing appends
        /// one attachment for each tag-1 entry it reads.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.MailAttachment> _attachments = new global::System.Collections.Generic.List<global::Packet.MailAttachment>();
        private string _content = "";
        private int _from;
        private string _fromText = "";
        private int _id;
        private int _needCompile;
        private int _state;
        /// <summary>
        /// A long, so the full 64-bit range fits; it is sent as a plain varint.
        /// </summary>
        private long _time;
        private string _title = "";
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// No IsRequired: an empty list writes nothing, and each attachment goes out as its own
        /// length-prefixed entry with key 0x0A.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"attachments", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.MailAttachment> attachments
        {
            get { return _attachments; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"content", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string content
        {
            get { return _content; }
            set { _content = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"from", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int from
        {
            get { return _from; }
            set { _from = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"fromText", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string fromText
        {
            get { return _fromText; }
            set { _fromText = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"needCompile", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int needCompile
        {
            get { return _needCompile; }
            set { _needCompile = value; }
        }

        /// <summary>
        /// state is a plain int, not EMailState, so any number passes through; comparing it with
        /// the enum needs a cast, for example (int)EMailState.MAIL_READED is 4.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long time
        {
            get { return _time; }
            set { _time = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// The members are declared out of order, 4 before 3; only the numbers matter for
        /// comparisons and on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"EMailState")]
        public enum EMailState
        {
            [global::ProtoBuf.ProtoEnum(Name = @"MAIL_READED", Value = 4)]
            MAIL_READED = 4,
            [global::ProtoBuf.ProtoEnum(Name = @"MAIL_ATTACHED", Value = 3)]
            MAIL_ATTACHED = 3
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
