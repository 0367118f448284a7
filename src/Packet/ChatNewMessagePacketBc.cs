/*
 * Wraps a single ChatMessage under tag 1 as a nested, length-prefixed message.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChatNewMessagePacketBc")]
    public class ChatNewMessagePacketBc : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Null unless set. Because of DefaultValue(null), a null message is left off the wire, and
        /// the receiver then sees message as null and must check for it.
        /// </summary>
        private global::Packet.ChatMessage _message = null;
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.ChatMessage message
        {
            get { return _message; }
            set { _message = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
