/*
 * Returns a required errorCode at tag 1 and a repeated evoGem list of Pack messages at tag 2.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SynthesisGemPacketRes")]
    public class SynthesisGemPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// The list is readonly and created up front, and the property has only a getter, so
        /// protobuf-net appends received entries. Reading twice into the same instance leaves both
        /// batches in the list.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.Pack> _evoGem = new global::System.Collections.Generic.List<global::Packet.Pack>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(2, Name = @"evoGem", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.Pack> evoGem
        {
            get { return _evoGem; }
        }

        /// <summary>
        /// Keeps unknown tags so they survive re-serialization.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
