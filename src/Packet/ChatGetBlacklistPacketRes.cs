/*
 * Returns a list of ChatMember entries, each serialized as a nested, length-prefixed message under
 * tag 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChatGetBlacklistPacketRes")]
    public class ChatGetBlacklistPacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This list is readonly and created up front, so blackPlayers is never null. An empty list
        /// writes no bytes and reads back as an empty list.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.ChatMember> _blackPlayers = new global::System.Collections.Generic.List<global::Packet.ChatMember>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"blackPlayers", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.ChatMember> blackPlayers
        {
            get { return _blackPlayers; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
