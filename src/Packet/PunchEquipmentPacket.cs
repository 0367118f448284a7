/*
 * Carries three required values for punching equipment: equipmentSid, holeIndex and a PunchType
 * enum value, at tags 1 to 3. protobuf-net reads the tag numbers and formats from the ProtoMember
 * attributes. Because all three members are required, each one is always written, even when its
 * value is zero.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PunchEquipmentPacket")]
    public class PunchEquipmentPacket : global::ProtoBuf.IExtensible
    {
        private int _equipmentSid;
        private int _holeIndex;
        private global::Packet.PunchEquipmentPacket.PunchType _punchType;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"equipmentSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int equipmentSid
        {
            get { return _equipmentSid; }
            set { _equipmentSid = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"holeIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int holeIndex
        {
            get { return _holeIndex; }
            set { _holeIndex = value; }
        }

        /// <summary>
        /// The enum travels as its plain integer value in a varint. NORMAL therefore costs one
        /// byte, and its key byte is 0x18 (tag 3 shifted left by three, wire type 0).
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"punchType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::Packet.PunchEquipmentPacket.PunchType punchType
        {
            get { return _punchType; }
            set { _punchType = value; }
        }

        /// <summary>
        /// The ProtoEnum attributes fix the wire values, so renumbering a member changes what the
        /// peer decodes.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"PunchType")]
        public enum PunchType
        {
            [global::ProtoBuf.ProtoEnum(Name = @"NORMAL", Value = 0)]
            NORMAL = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"RARE", Value = 1)]
            RARE = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"LEGEND", Value = 2)]
            LEGEND = 2
        }

        /// <summary>
        /// Creates the extension store only when createIfMissing is true. Fields with tags this
        /// class does not declare are kept and written back out instead of being dropped.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
