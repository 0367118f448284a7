/*
 * Asks for messages on one ChatChannelType, which is carried as a required varint on tag 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChatGetMessagePacket")]
    public class ChatGetMessagePacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Defaults to GLOBAL (0) when unset. Because the field is required, that 0 is still
        /// written, so an untouched packet asks for GLOBAL.
        /// </summary>
        private global::Packet.ChatChannelType _chatChannelType;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"chatChannelType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::Packet.ChatChannelType chatChannelType
        {
            get { return _chatChannelType; }
            set { _chatChannelType = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
