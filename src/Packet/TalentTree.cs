/*
 * Describes one talent tree entry with three required ints: lv, sequence and starRank, at tags 1
 * to 3.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"TalentTree")]
    public class TalentTree : global::ProtoBuf.IExtensible
    {
        private int _lv;
        private int _sequence;
        private int _starRank;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// All three members are required, so each is written even when it is zero. A TalentTree
        /// with every field at 0 still encodes as six bytes: 08 00 10 00 18 00.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"lv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int lv
        {
            get { return _lv; }
            set { _lv = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"sequence", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int sequence
        {
            get { return _sequence; }
            set { _sequence = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"starRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int starRank
        {
            get { return _starRank; }
            set { _starRank = value; }
        }

        /// <summary>
        /// Lazily created store for unknown tags, so they are not dropped when the object is
        /// serialized again.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
