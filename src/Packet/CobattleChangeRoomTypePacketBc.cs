/*
 * Carries only a roomType, using its own nested RoomTypeEnum rather than the one in
 * CobattleChangeRoomTypePacket.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CobattleChangeRoomTypePacketBc")]
    public class CobattleChangeRoomTypePacketBc : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required on tag 1, so the default publicType is written as 08 00 rather than omitted.
        /// </summary>
        private global::Packet.CobattleChangeRoomTypePacketBc.RoomTypeEnum _roomType;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"roomType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::Packet.CobattleChangeRoomTypePacketBc.RoomTypeEnum roomType
        {
            get { return _roomType; }
            set { _roomType = value; }
        }

        /// <summary>
        /// A cast from CobattleChangeRoomTypePacket.RoomTypeEnum maps by number, 0 to publicType
        /// and 1 to privateType. The two lists therefore keep the same meaning only while their
        /// values match.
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
