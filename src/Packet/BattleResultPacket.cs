/*
 * Message reporting a finished battle as a 64-bit battleId plus rank and result integers, all
 * required and encoded as plain varints.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BattleResultPacket")]
    public class BattleResultPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Declared as long, while BattlePacketRes carries battleId as int. Both travel as varints,
        /// so a value that fits in 32 bits reads the same on either side.
        /// </summary>
        private long _battleId;
        private int _rank;
        /// <summary>
        /// Required, so a zero result is still written rather than omitted.
        /// </summary>
        private int _result;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"battleId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long battleId
        {
            get { return _battleId; }
            set { _battleId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int rank
        {
            get { return _rank; }
            set { _rank = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
