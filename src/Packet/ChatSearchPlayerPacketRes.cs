/*
 * Returns the matching players as ChatMember entries under tag 1. Each is a nested message with
 * the same fields as the blacklist reply uses.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChatSearchPlayerPacketRes")]
    public class ChatSearchPlayerPacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Getter-only and created up front, so callers add to players rather than replace it. No
        /// matches means no bytes are written and an empty list is read back.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.ChatMember> _players = new global::System.Collections.Generic.List<global::Packet.ChatMember>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"players", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.ChatMember> players
        {
            get { return _players; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
