/*
 * Holds one chat line: the channel, the text, the speaker as a nested ChatMember, a speakTime and
 * a targetId. ChatGetMessagePacketRes carries a list of these, and ChatNewMessagePacketBc carries
 * a single one.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChatMessage")]
    public class ChatMessage : global::ProtoBuf.IExtensible
    {
        private global::Packet.ChatChannelType _chatChannelType;
        private string _message = "";
        /// <summary>
        /// Optional and null by default. A null speaker writes nothing under tag 3, and an absent
        /// tag leaves speaker null, so readers must check it before using its fields.
        /// </summary>
        private global::Packet.ChatMember _speaker = null;
        /// <summary>
        /// speakTime is a plain required long with no unit or range check in this class, and 0 is
        /// still sent.
        /// </summary>
        private long _speakTime;
        /// <summary>
        /// targetId is written even when unset, so it appears as 0 on the wire whatever the
        /// chatChannelType.
        /// </summary>
        private int _targetId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"chatChannelType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::Packet.ChatChannelType chatChannelType
        {
            get { return _chatChannelType; }
            set { _chatChannelType = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string message
        {
            get { return _message; }
            set { _message = value; }
        }

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"speaker", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.ChatMember speaker
        {
            get { return _speaker; }
            set { _speaker = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"speakTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long speakTime
        {
            get { return _speakTime; }
            set { _speakTime = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"targetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int targetId
        {
            get { return _targetId; }
            set { _targetId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
