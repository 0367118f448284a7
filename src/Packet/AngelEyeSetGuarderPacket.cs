/*
 * Sends three required integers, guarderId, locate and mineId, as one protobuf-net message under
 * tags 1 to 3. The serializer reads and writes them through the properties, which store straight
 * into the private fields with no checks.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeSetGuarderPacket")]
    public class AngelEyeSetGuarderPacket : global::ProtoBuf.IExtensible
    {
        private int _guarderId;
        private int _locate;
        private int _mineId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"guarderId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int guarderId
        {
            get { return _guarderId; }
            set { _guarderId = value; }
        }

        /// <summary>
        /// Any int is accepted here; a locate of -1 would be written as a ten-byte varint because
        /// TwosComplement does not zigzag-encode.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"locate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int locate
        {
            get { return _locate; }
            set { _locate = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"mineId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mineId
        {
            get { return _mineId; }
            set { _mineId = value; }
        }

        /// <summary>
        /// Hands protobuf-net the store for fields it does not recognise, creating it in
        /// extensionObject only when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
