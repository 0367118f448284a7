/*
 * Holds two required long ids, cobattleMissionId and partnerId, which protobuf-net serializes as
 * fields 1 and 2. CobattleJoinRoomPacket carries the same two long types under tags 1 and 3.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CobattleCreatePacket")]
    public class CobattleCreatePacket : global::ProtoBuf.IExtensible
    {
        private long _cobattleMissionId;
        private long _partnerId;
        /// <summary>
        /// Holds fields decoded from the wire that this class does not declare, so they are written
        /// back out if the instance is serialized again. It stays null until it is first requested
        /// with createIfMissing set to true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"cobattleMissionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long cobattleMissionId
        {
            get { return _cobattleMissionId; }
            set { _cobattleMissionId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"partnerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long partnerId
        {
            get { return _partnerId; }
            set { _partnerId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
