/*
 * A protobuf-net message sending a repeated list of int packageIds under field 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetDoubleRewardPacket")]
    public class GetDoubleRewardPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is not packed: each id is written as its own tag byte 0x08 plus a varint, so
        /// ids 1, 2 and 3 take six bytes, and an empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _packageIds = new global::System.Collections.Generic.List<int>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"packageIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> packageIds
        {
            get { return _packageIds; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
