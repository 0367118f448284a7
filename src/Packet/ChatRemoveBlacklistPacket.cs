/*
 * Names a player by a required playerId on tag 1, the same shape as ChatAddBlacklistPacket. A
 * playerId of 0 is still written, as 08 00.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChatRemoveBlacklistPacket")]
    public class ChatRemoveBlacklistPacket : global::ProtoBuf.IExtensible
    {
        private int _playerId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"playerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerId
        {
            get { return _playerId; }
            set { _playerId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
