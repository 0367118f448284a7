/*
 * Carries one repeated list of Marquee messages at tag 1 and nothing else.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RefreshDefaultMarqueePacketBc")]
    public class RefreshDefaultMarqueePacketBc : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is readonly and created up front. An empty list serializes to zero bytes, and a
        /// message without tag 1 yields an empty list that is not null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.Marquee> _marquees = new global::System.Collections.Generic.List<global::Packet.Marquee>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"marquees", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.Marquee> marquees
        {
            get { return _marquees; }
        }

        /// <summary>
        /// Keeps unknown tags so they round-trip.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
