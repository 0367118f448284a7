/*
 * Defines a protobuf-net request message with one optional string, announcement, as field 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueEditAnnouncementPacket")]
    public class LeagueEditAnnouncementPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts as an empty string, which matches DefaultValue. An empty announcement is
        /// therefore not written, and a decoded message lacking field 1 keeps it.
        /// </summary>
        private string _announcement = "";
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"announcement", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string announcement
        {
            get { return _announcement; }
            set { _announcement = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
