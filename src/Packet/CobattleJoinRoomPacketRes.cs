/*
 * Bundles six protobuf-net fields: long cobattleMissionId, int errorCode, int index, a repeated
 * list of CobattleMember, int roomId and a RoomTypeEnum. The members list is the only repeated
 * field and the only one not marked required. Each CobattleMember is written as its own nested
 * message under tag 4. RoomTypeEnum is nested inside this class, so other code refers to it as
 * CobattleJoinRoomPacketRes.RoomTypeEnum.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CobattleJoinRoomPacketRes")]
    public class CobattleJoinRoomPacketRes : global::ProtoBuf.IExtensible
    {
        private long _cobattleMissionId;
        private int _errorCode;
        private int _index;
        /// <summary>
        /// The list is readonly and created with the instance, so members is never null. The
        /// deserializer adds decoded entries to this same list instead of replacing it, so decoding
        /// into an instance that already holds members adds to them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.CobattleMember> _members = new global::System.Collections.Generic.List<global::Packet.CobattleMember>();
        private int _roomId;
        private global::Packet.CobattleJoinRoomPacketRes.RoomTypeEnum _roomType;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"cobattleMissionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long cobattleMissionId
        {
            get { return _cobattleMissionId; }
            set { _cobattleMissionId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }

        /// <summary>
        /// An empty list writes nothing for tag 4, and a message without tag 4 leaves the list
        /// empty.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name = @"members", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.CobattleMember> members
        {
            get { return _members; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int roomId
        {
            get { return _roomId; }
            set { _roomId = value; }
        }

        /// <summary>
        /// Sent as the enum's underlying int. A new instance holds publicType, because 0 is the
        /// default.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"roomType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::Packet.CobattleJoinRoomPacketRes.RoomTypeEnum roomType
        {
            get { return _roomType; }
            set { _roomType = value; }
        }

        /// <summary>
        /// The ProtoEnum values fix the wire numbers. Reordering the members does no harm, but
        /// changing a Value breaks compatibility with peers.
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
