/*
 * Sends a repeated materialList of ItemAmount entries at tag 1 and an optional originGem, also an
 * ItemAmount, at tag 2.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SynthesisGemPacket")]
    public class SynthesisGemPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is never null, because it is readonly and created at construction. Fill it with
        /// Add.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.ItemAmount> _materialList = new global::System.Collections.Generic.List<global::Packet.ItemAmount>();
        /// <summary>
        /// Optional with DefaultValue(null). When originGem is left null, tag 2 is omitted
        /// entirely, and a message without tag 2 leaves it null on the receiving side.
        /// </summary>
        private global::Packet.ItemAmount _originGem = null;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"materialList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.ItemAmount> materialList
        {
            get { return _materialList; }
        }

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"originGem", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.ItemAmount originGem
        {
            get { return _originGem; }
            set { _originGem = value; }
        }

        /// <summary>
        /// Stores fields with undeclared tags so they are written back out unchanged.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
