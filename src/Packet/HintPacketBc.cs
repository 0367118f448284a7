/*
 * Wraps a list of Hint messages as repeated field 1; an empty list serializes to no bytes at all,
 * and the get-only property means the serializer fills the existing list on read.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"HintPacketBc")]
    public class HintPacketBc : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<global::Packet.Hint> _hints = new global::System.Collections.Generic.List<global::Packet.Hint>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"hints", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.Hint> hints
        {
            get { return _hints; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
