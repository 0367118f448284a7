/*
 * Sends a keyword string under tag 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChatSearchPlayerPacket")]
    public class ChatSearchPlayerPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts as "" and carries DefaultValue(""), so an empty or null keyword is omitted from
        /// the wire. It reads back as "", never null, and the class applies no length or content
        /// check.
        /// </summary>
        private string _keyword = "";
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"keyword", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string keyword
        {
            get { return _keyword; }
            set { _keyword = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
