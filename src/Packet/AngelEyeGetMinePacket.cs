/*
 * Protobuf request naming one mine by its int id, field 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeGetMinePacket")]
    public class AngelEyeGetMinePacket : global::ProtoBuf.IExtensible
    {
        private int _mineId;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Required, so mineId is serialized even when 0; a negative id becomes a ten-byte varint
        /// under TwosComplement.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"mineId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mineId
        {
            get { return _mineId; }
            set { _mineId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
