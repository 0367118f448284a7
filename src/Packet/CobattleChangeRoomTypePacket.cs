/*
 * Carries a required roomId and a roomType drawn from the RoomTypeEnum nested in this class.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CobattleChangeRoomTypePacket")]
    public class CobattleChangeRoomTypePacket : global::ProtoBuf.IExtensible
    {
        private int _roomId;
        /// <summary>
        /// Defaults to publicType (0) when unset. As a required field, that 0 is still written
        /// under tag 2.
        /// </summary>
        private global::Packet.CobattleChangeRoomTypePacket.RoomTypeEnum _roomType;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int roomId
        {
            get { return _roomId; }
            set { _roomId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"roomType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::Packet.CobattleChangeRoomTypePacket.RoomTypeEnum roomType
        {
            get { return _roomType; }
            set { _roomType = value; }
        }

        /// <summary>
        /// This enum is a separate type from CobattleChangeRoomTypePacketBc.RoomTypeEnum, even
        /// though the names and values match. Moving a value between them needs a cast, which keeps
        /// the number, so publicType stays 0 and privateType stays 1.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"RoomTypeEnum")]
        public enum RoomTypeEnum
        {
            [global::ProtoBuf.ProtoEnum(Name = @"publicType", Value = 0)]
            publicType = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"privateType", Value = 1)]
            privateType = 1
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
