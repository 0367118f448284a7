/*
 * Carries an errorCode next to a list of ChatMessage entries. Nothing in the class ties the list
 * to the code, so a reader checks each one on its own.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChatGetMessagePacketRes")]
    public class ChatGetMessagePacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// Never null, because the list is created with the object and filled by appending each
        /// received ChatMessage. An empty result writes nothing under tag 2.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.ChatMessage> _messages = new global::System.Collections.Generic.List<global::Packet.ChatMessage>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(2, Name = @"messages", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.ChatMessage> messages
        {
            get { return _messages; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
