/*
 * Defines a protobuf-net message for one reply: three required scalar values and six repeated
 * numeric lists. The serializer reads and writes it through the ProtoMember attributes. The tag
 * numbers, not the property names, identify each field on the wire, so a tag cannot change while
 * peers still use the old one. The scalars are always written. The lists are optional, so a reply
 * with every list empty still round-trips.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Packet
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"KachaVerCheckPacketRes")]
    public class KachaVerCheckPacketRes : global::ProtoBuf.IExtensible
    {
        public KachaVerCheckPacketRes() {}
        
        /// <summary>
        /// Required with two's-complement varint encoding: the value is written even when it is 0,
        /// and a negative value takes ten bytes on the wire.
        /// </summary>
        private int _version;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int version
        {
            get { return _version; }
            set { _version = value; }
        }
        private int _chartsRank;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"chartsRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int chartsRank
        {
            get { return _chartsRank; }
            set { _chartsRank = value; }
        }
        private long _chartsRankPoint;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"chartsRankPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long chartsRankPoint
        {
            get { return _chartsRankPoint; }
            set { _chartsRankPoint = value; }
        }
        /// <summary>
        /// Getter-only and readonly: callers and the deserializer add to this one instance instead
        /// of replacing it, and an empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _saleKachaSingleCount = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(4, Name=@"saleKachaSingleCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> saleKachaSingleCount
        {
            get { return _saleKachaSingleCount; }
        }
  
        private readonly global::System.Collections.Generic.List<int> _saleKachaTenCount = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(5, Name=@"saleKachaTenCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> saleKachaTenCount
        {
            get { return _saleKachaTenCount; }
        }
  
        private readonly global::System.Collections.Generic.List<int> _saleId = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(6, Name=@"saleId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> saleId
        {
            get { return _saleId; }
        }
  
        /// <summary>
        /// Nothing in the class ties the lengths of the six lists together, so any pairing by index
        /// between them rests on the code that fills them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _KachaId = new global::System.Collections.Generic.List<long>();
        [global::ProtoBuf.ProtoMember(7, Name=@"KachaId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> KachaId
        {
            get { return _KachaId; }
        }
  
        private readonly global::System.Collections.Generic.List<int> _mustTrunCount = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(8, Name=@"mustTrunCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> mustTrunCount
        {
            get { return _mustTrunCount; }
        }
  
        private readonly global::System.Collections.Generic.List<long> _nextFreeDrawTime = new global::System.Collections.Generic.List<long>();
        [global::ProtoBuf.ProtoMember(9, Name=@"nextFreeDrawTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> nextFreeDrawTime
        {
            get { return _nextFreeDrawTime; }
        }

        /// <summary>
        /// Holds fields with unrecognized tags so they are written back on re-serialization;
        /// GetExtensionObject creates it only when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
