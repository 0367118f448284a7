/*
 * Carries three required fields: long cobattleMissionId (tag 1), int joinRoomId (tag 2) and long
 * UsePartnerId (tag 3). The two long ids have the same types as the two in CobattleCreatePacket.
 * joinRoomId has the int type that CobattleCreatePacketRes returns for roomId.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CobattleJoinRoomPacket")]
    public class CobattleJoinRoomPacket : global::ProtoBuf.IExtensible
    {
        private long _cobattleMissionId;
        private int _joinRoomId;
        /// <summary>
        /// The capitalised name matches the ProtoMember Name string. The binary encoding uses only
        /// field number 3.
        /// </summary>
        private long _UsePartnerId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"cobattleMissionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long cobattleMissionId
        {
            get { return _cobattleMissionId; }
            set { _cobattleMissionId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"joinRoomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int joinRoomId
        {
            get { return _joinRoomId; }
            set { _joinRoomId = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"UsePartnerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long UsePartnerId
        {
            get { return _UsePartnerId; }
            set { _UsePartnerId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
