/*
 * Returns a repeated list of Kingdom entries as field 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MissionProgressInitPacketRes")]
    public class MissionProgressInitPacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Never null and read-only; incoming entries are appended one per tag-1 record, and an
        /// empty list puts nothing on the wire, so a reply with no kingdoms is zero bytes.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.Kingdom> _kingdoms = new global::System.Collections.Generic.List<global::Packet.Kingdom>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"kingdoms", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.Kingdom> kingdoms
        {
            get { return _kingdoms; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
