/*
 * Carries two required ints: attributeIndex at tag 1 and treasureSid at tag 2.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ToggleRefineAttributeLockStatePacket")]
    public class ToggleRefineAttributeLockStatePacket : global::ProtoBuf.IExtensible
    {
        private int _attributeIndex;
        private int _treasureSid;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// There is no range check here. Any int is serialized as-is, and a negative index costs
        /// ten bytes as a varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"attributeIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int attributeIndex
        {
            get { return _attributeIndex; }
            set { _attributeIndex = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"treasureSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int treasureSid
        {
            get { return _treasureSid; }
            set { _treasureSid = value; }
        }

        /// <summary>
        /// Holds fields with undeclared tags so they round-trip unchanged.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
