/*
 * Names one equipment item by a 64-bit id held in required field 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MixEquipmentPacket")]
    public class MixEquipmentPacket : global::ProtoBuf.IExtensible
    {
        private long _equipmentId;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Sent as a plain varint even at 0; ids above the int range need the long, and 2^32, for
        /// example, takes five bytes after key 0x08.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"equipmentId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long equipmentId
        {
            get { return _equipmentId; }
            set { _equipmentId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
