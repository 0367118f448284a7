/*
 * A protobuf-net message carrying one optional Acquisition under field 1, written as a nested
 * length-prefixed message and left out entirely when it is null.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetAllMailAttachmentPacketRes")]
    public class GetAllMailAttachmentPacketRes : global::ProtoBuf.IExtensible
    {
        private global::Packet.Acquisition _items = null;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// DefaultValue(null) and IsRequired false mean a null items is skipped on write, and it
        /// stays null after reading a payload without field 1, so readers must check for null.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Acquisition items
        {
            get { return _items; }
            set { _items = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
