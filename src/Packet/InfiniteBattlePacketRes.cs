/*
 * Replies with three required values, a long battleId at field 1, an int bonusItemAmount at field
 * 2 and an int errorCode at field 3, each written as a varint even when zero.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"InfiniteBattlePacketRes")]
    public class InfiniteBattlePacketRes : global::ProtoBuf.IExtensible
    {
        private long _battleId;
        private int _bonusItemAmount;
        private int _errorCode;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// A 64-bit value, matching the long battleId at field 1 of InfiniteBattleResultPacket, so
        /// it fits there without conversion.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"battleId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long battleId
        {
            get { return _battleId; }
            set { _battleId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"bonusItemAmount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int bonusItemAmount
        {
            get { return _bonusItemAmount; }
            set { _bonusItemAmount = value; }
        }

        /// <summary>
        /// Field 3 here, not field 1 as in several other replies.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
