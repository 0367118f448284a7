/*
 * Requests an identification with two required fields: the int equipmentSid at field 1 and an
 * IdentificationType enum at field 2, sent as the enum's numeric value.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"IdentifyEquipmentPacket")]
    public class IdentifyEquipmentPacket : global::ProtoBuf.IExtensible
    {
        private int _equipmentSid;
        /// <summary>
        /// Defaults to NORMAL, the member with value 0, so an object whose type was never set still
        /// writes NORMAL because the field is required.
        /// </summary>
        private global::Packet.IdentifyEquipmentPacket.IdentificationType _identificationType;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"equipmentSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int equipmentSid
        {
            get { return _equipmentSid; }
            set { _equipmentSid = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"identificationType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::Packet.IdentifyEquipmentPacket.IdentificationType identificationType
        {
            get { return _identificationType; }
            set { _identificationType = value; }
        }

        /// <summary>
        /// NORMAL is 0 and ADVANCED is 1 both in C# and on the wire; keep the ProtoEnum values in
        /// step with the enum constants when adding members.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"IdentificationType")]
        public enum IdentificationType
        {
            [global::ProtoBuf.ProtoEnum(Name = @"NORMAL", Value = 0)]
            NORMAL = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"ADVANCED", Value = 1)]
            ADVANCED = 1
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
