/*
 * Protobuf message with three required fields: two longs as fields 1 and 2, and an int as field 3.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeBossBattleResultPacket")]
    public class AngelEyeBossBattleResultPacket : global::ProtoBuf.IExtensible
    {
        private long _battleId;
        private long _bossRemainHp;
        private int _index;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"battleId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long battleId
        {
            get { return _battleId; }
            set { _battleId = value; }
        }

        /// <summary>
        /// Declared long, so values beyond the int range survive; TwosComplement encodes the value
        /// as a plain varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"bossRemainHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long bossRemainHp
        {
            get { return _bossRemainHp; }
            set { _bossRemainHp = value; }
        }

        /// <summary>
        /// Field numbers, not property order, decide the wire layout; changing 1, 2 or 3 stops the
        /// other side from reading these values.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }

        /// <summary>
        /// Unknown fields are kept in extensionObject.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
