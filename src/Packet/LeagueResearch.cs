/*
 * Describes one research entry by its experience, level and research type, all required 32-bit
 * integers under tags 1 to 3 that are written even when zero. LeagueInitPacket carries a list of
 * these entries.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueResearch")]
    public class LeagueResearch : global::ProtoBuf.IExtensible
    {
        private int _exp;
        private int _lv;
        /// <summary>
        /// Kept as a plain int rather than an enum, so any integer passes through decoding
        /// unchecked and its meaning rests with the code that reads it.
        /// </summary>
        private int _researchType;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int exp
        {
            get { return _exp; }
            set { _exp = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"lv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int lv
        {
            get { return _lv; }
            set { _lv = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"researchType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int researchType
        {
            get { return _researchType; }
            set { _researchType = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
