/*
 * Defines a protobuf-net message pairing a long battleId (field 1) with an int round (field 2),
 * both required.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"InfiniteHalfBattlePacket")]
    public class InfiniteHalfBattlePacket : global::ProtoBuf.IExtensible
    {
        private long _battleId;
        private int _round;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// TwosComplement means plain varint encoding, so a negative battleId costs ten bytes;
        /// IsRequired writes the field even when it is zero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"battleId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long battleId
        {
            get { return _battleId; }
            set { _battleId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"round", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int round
        {
            get { return _round; }
            set { _round = value; }
        }

        /// <summary>
        /// Lets protobuf-net keep undeclared fields, creating the store only when asked.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
