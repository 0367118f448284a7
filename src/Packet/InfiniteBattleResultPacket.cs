/*
 * Reports a battle outcome through five required fields: a long battleId, ints battleResult,
 * rankPoint and round, and a long remineTime, numbered 1 to 5 in declaration order of the
 * properties.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"InfiniteBattleResultPacket")]
    public class InfiniteBattleResultPacket : global::ProtoBuf.IExtensible
    {
        private long _battleId;
        /// <summary>
        /// battleResult is a plain int rather than an enum, so the serializer enforces no range on
        /// it.
        /// </summary>
        private int _battleResult;
        private int _rankPoint;
        /// <summary>
        /// Stored as a long and sent as a TwosComplement varint; a negative value would take ten
        /// bytes.
        /// </summary>
        private long _remineTime;
        private int _round;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// All five members are required, so each is written even at zero: an all-default message
        /// still has five fields of one tag byte and one zero byte each, ten bytes in total.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"battleId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long battleId
        {
            get { return _battleId; }
            set { _battleId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"battleResult", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int battleResult
        {
            get { return _battleResult; }
            set { _battleResult = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"rankPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int rankPoint
        {
            get { return _rankPoint; }
            set { _rankPoint = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"remineTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long remineTime
        {
            get { return _remineTime; }
            set { _remineTime = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"round", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int round
        {
            get { return _round; }
            set { _round = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
