/*
 * Protobuf request with one required int, locate, as field 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeGetRobMineGuarderHpPacket")]
    public class AngelEyeGetRobMineGuarderHpPacket : global::ProtoBuf.IExtensible
    {
        private int _locate;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Always serialized, including 0. Negative values are valid ints but cost ten bytes as
        /// TwosComplement varints.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"locate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int locate
        {
            get { return _locate; }
            set { _locate = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
