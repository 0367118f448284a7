/*
 * Wraps a single Marquee as optional field 1 of a broadcast message.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MarqueePacketBc")]
    public class MarqueePacketBc : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts as a new Marquee rather than null, so the field is written unless a caller sets
        /// it to null; DefaultValue(null) only causes a null value to be skipped.
        /// </summary>
        private global::Packet.Marquee _marquee = new global::Packet.Marquee();
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"marquee", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Marquee marquee
        {
            get { return _marquee; }
            set { _marquee = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
