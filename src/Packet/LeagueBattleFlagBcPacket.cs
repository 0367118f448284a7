/*
 * Protobuf-net message with two required integers, a flag index and a grid index, under tags 2 and
 * 3.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Packet
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleFlagBcPacket")]
    public class LeagueBattleFlagBcPacket : global::ProtoBuf.IExtensible
    {
        public LeagueBattleFlagBcPacket() {}
        
        /// <summary>
        /// The contract defines no tag 1, so a message that carries tag 1 lands in the extension
        /// object rather than in a property.
        /// </summary>
        private int _flagIndex;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"flagIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int flagIndex
        {
            get { return _flagIndex; }
            set { _flagIndex = value; }
        }
        private int _gridIndex;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"gridIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int gridIndex
        {
            get { return _gridIndex; }
            set { _gridIndex = value; }
        }

        /// <summary>
        /// Extension store that also catches any tag this class does not map.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
