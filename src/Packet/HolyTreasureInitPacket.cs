/*
 * Carries a repeated list of HolyTreasure messages at field 1, each written as a separate nested
 * message.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"HolyTreasureInitPacket")]
    public class HolyTreasureInitPacket : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<global::Packet.HolyTreasure> _holyTreasures = new global::System.Collections.Generic.List<global::Packet.HolyTreasure>();
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Entries keep the order in which they appear on the wire; with no setter, decoding adds
        /// to the list created by the field initializer, which therefore is never null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"holyTreasures", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.HolyTreasure> holyTreasures
        {
            get { return _holyTreasures; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
