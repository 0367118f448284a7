/*
 * Identifies a player to a battle server with two required int fields, the player id as field 1
 * and the server id as field 2; both are always written.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LoginBattleServerPacket")]
    public class LoginBattleServerPacket : global::ProtoBuf.IExtensible
    {
        private int _playerId;
        private int _serverId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"playerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerId
        {
            get { return _playerId; }
            set { _playerId = value; }
        }

        /// <summary>
        /// Varint example: serverId 300 becomes key 0x10 then bytes 0xAC 0x02, because 300 splits
        /// into the 7-bit groups 44 and 2, low group first.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int serverId
        {
            get { return _serverId; }
            set { _serverId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
