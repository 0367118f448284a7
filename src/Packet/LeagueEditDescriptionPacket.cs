/*
 * Defines a protobuf-net request message with one optional string, description, as field 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueEditDescriptionPacket")]
    public class LeagueEditDescriptionPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// An empty description equals the DefaultValue, so it is skipped when writing. If field 1
        /// is absent on decode, this empty initial value remains.
        /// </summary>
        private string _description = "";
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
