/*
 * Carries a repeated list of Pack messages under tag 1 as its only field. The list is created up
 * front and is never null.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BagInitPacket")]
    public class BagInitPacket : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<global::Packet.Pack> _items = new global::System.Collections.Generic.List<global::Packet.Pack>();
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Each Pack is its own length-delimited entry with the key (1 &lt;&lt; 3) | 2 = 0x0A. An
        /// empty list writes nothing, and reading appends entries in wire order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.Pack> items
        {
            get { return _items; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
