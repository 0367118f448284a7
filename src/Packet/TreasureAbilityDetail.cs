/*
 * Describes one ability with five required ints: abilityLevel, abilityType, abilityValue, index
 * and isLock, tagged 1 to 5 in that order. It is the element type of
 * RefineTreasurePacketRes.abilities.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"TreasureAbilityDetail")]
    public class TreasureAbilityDetail : global::ProtoBuf.IExtensible
    {
        private int _abilityLevel;
        private int _abilityType;
        private int _abilityValue;
        private int _index;
        private int _isLock;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Every member is required and written even at zero. Each element of abilities therefore
        /// costs at least ten bytes of payload, plus its own tag and length prefix.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"abilityLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int abilityLevel
        {
            get { return _abilityLevel; }
            set { _abilityLevel = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"abilityType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int abilityType
        {
            get { return _abilityType; }
            set { _abilityType = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"abilityValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int abilityValue
        {
            get { return _abilityValue; }
            set { _abilityValue = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }

        /// <summary>
        /// isLock is an int rather than a bool and is sent as a varint with no restriction to 0 or
        /// 1. Nothing here guarantees that only those two values arrive.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"isLock", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int isLock
        {
            get { return _isLock; }
            set { _isLock = value; }
        }

        /// <summary>
        /// Created only when protobuf-net asks, this store keeps unknown tags for the next write.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
