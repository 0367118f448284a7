/*
 * Carries one repeated list of Treasure messages at tag 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"TreasureInitPacket")]
    public class TreasureInitPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is readonly and created up front, so treasures is never null. An instance with
        /// no treasures serializes to zero bytes.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.Treasure> _treasures = new global::System.Collections.Generic.List<global::Packet.Treasure>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"treasures", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.Treasure> treasures
        {
            get { return _treasures; }
        }

        /// <summary>
        /// Holds fields with undeclared tags so they round-trip unchanged.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
