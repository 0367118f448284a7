/*
 * Sends a search keyword and a nowCount integer. The keyword is optional and left off the wire
 * when empty, while nowCount is required and always written.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueSearchPacket")]
    public class LeagueSearchPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// An empty keyword encodes exactly like an absent one, so a receiver cannot tell whether
        /// the sender left it unset or set it to "".
        /// </summary>
        private string _keyword = "";
        private int _nowCount;
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"keyword", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string keyword
        {
            get { return _keyword; }
            set { _keyword = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"nowCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int nowCount
        {
            get { return _nowCount; }
            set { _nowCount = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
