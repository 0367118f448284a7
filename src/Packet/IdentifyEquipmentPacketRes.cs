/*
 * Returns an optional Equipment at field 1 and a required errorCode at field 2.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"IdentifyEquipmentPacketRes")]
    public class IdentifyEquipmentPacketRes : global::ProtoBuf.IExtensible
    {
        private global::Packet.Equipment _equipment = null;
        private int _errorCode;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// A null equipment is not written, and when field 1 is absent on read the property stays
        /// null, so callers must test it before use.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"equipment", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Equipment equipment
        {
            get { return _equipment; }
            set { _equipment = value; }
        }

        /// <summary>
        /// errorCode is written even when it is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
