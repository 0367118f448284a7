/*
 * Carries index and type as two required varint fields, tags 1 and 2, for protobuf-net to
 * serialize. Unknown fields read alongside them are kept in the lazily created extension store.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeSpeedUpPacket")]
    public class AngelEyeSpeedUpPacket : global::ProtoBuf.IExtensible
    {
        private int _index;
        private int _type;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }

        /// <summary>
        /// Tag 2 with varint wire type gives a key byte of (2 &lt;&lt; 3) | 0 = 0x10, so a type of
        /// 3 is written as 10 03.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
