/*
 * A protobuf-net message with a required int errorCode in field 1 and an optional url string in
 * field 2.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetBulletinUrlPacketRes")]
    public class GetBulletinUrlPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        private string _url = "";
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Because it is required, errorCode is always written, even as 0, which encodes as the two
        /// bytes 0x08 0x00; a negative code takes eleven bytes including the tag.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// An empty url matches DefaultValue and is skipped on write, so an empty url and an absent
        /// one read back the same.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"url", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string url
        {
            get { return _url; }
            set { _url = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
