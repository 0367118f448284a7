/*
 * Returns three required values as protobuf-net fields 1 to 3: int buyTimes, long
 * lastAddTicketTime and int ticketAmount. All three use plain varint encoding and are written even
 * when they are zero.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CobattleInitPacketRes")]
    public class CobattleInitPacketRes : global::ProtoBuf.IExtensible
    {
        private int _buyTimes;
        /// <summary>
        /// Stored as a long with no unit conversion in this class, so the value is passed on
        /// exactly as it was decoded.
        /// </summary>
        private long _lastAddTicketTime;
        private int _ticketAmount;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"buyTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int buyTimes
        {
            get { return _buyTimes; }
            set { _buyTimes = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"lastAddTicketTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long lastAddTicketTime
        {
            get { return _lastAddTicketTime; }
            set { _lastAddTicketTime = value; }
        }

        /// <summary>
        /// Decoding goes by tag, so a peer may send field 3 before buyTimes and the properties are
        /// still filled correctly.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"ticketAmount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ticketAmount
        {
            get { return _ticketAmount; }
            set { _ticketAmount = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
