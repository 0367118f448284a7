/*
 * Carries three required ints for refining a treasure: probabilityUpTimes, treasureSid and type,
 * at tags 1 to 3. All three are always written, even when zero.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RefineTreasurePacket")]
    public class RefineTreasurePacket : global::ProtoBuf.IExtensible
    {
        private int _probabilityUpTimes;
        private int _treasureSid;
        private int _type;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Tag 1 belongs to probabilityUpTimes, not treasureSid. If the tags were swapped on one
        /// side only, the peer would read one value as the other without any error.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"probabilityUpTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int probabilityUpTimes
        {
            get { return _probabilityUpTimes; }
            set { _probabilityUpTimes = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"treasureSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int treasureSid
        {
            get { return _treasureSid; }
            set { _treasureSid = value; }
        }

        /// <summary>
        /// type is a plain int with no enum mapping here, so serialization accepts any value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Lazily created store for unknown tags, so they pass through unchanged.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
