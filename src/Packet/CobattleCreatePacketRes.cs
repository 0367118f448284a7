/*
 * Returns an int errorCode and an int roomId as required protobuf-net fields 1 and 2. roomId has
 * the same int type as the roomId sent in CobattleExitPacket and the joinRoomId sent in
 * CobattleJoinRoomPacket.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CobattleCreatePacketRes")]
    public class CobattleCreatePacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        private int _roomId;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// TwosComplement encodes this as a plain varint, so a negative code takes ten bytes on the
        /// wire where a ZigZag encoding would take one.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int roomId
        {
            get { return _roomId; }
            set { _roomId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
