/*
 * Protobuf message holding a required countryId (field 1) and a repeated AngelEyeGrid list (field
 * 2). It reuses the grid type that AngelEyeGetGridPacketRes returns.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeInitPacket")]
    public class AngelEyeInitPacket : global::ProtoBuf.IExtensible
    {
        private int _countryId;
        /// <summary>
        /// The list starts empty and its reference can't be swapped, so a message with no field 2
        /// still gives an empty, non-null gridDatas.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.AngelEyeGrid> _gridDatas = new global::System.Collections.Generic.List<global::Packet.AngelEyeGrid>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"countryId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int countryId
        {
            get { return _countryId; }
            set { _countryId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, Name = @"gridDatas", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.AngelEyeGrid> gridDatas
        {
            get { return _gridDatas; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
