/*
 * A protobuf-net message pairing an optional string serverIp (field 1) with a required int
 * serverPort (field 2), so the two are written under different rules.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetBattleServerInfoPacketRes")]
    public class GetBattleServerInfoPacketRes : global::ProtoBuf.IExtensible
    {
        private string _serverIp = "";
        private int _serverPort;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// An empty serverIp equals its DefaultValue and is not written; when the field is absent
        /// on read, the initial empty string remains.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"serverIp", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string serverIp
        {
            get { return _serverIp; }
            set { _serverIp = value; }
        }

        /// <summary>
        /// Because it is required, the port is always written, even when 0, as tag 0x10 then a
        /// varint; for example 8080 takes two bytes after the tag.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"serverPort", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int serverPort
        {
            get { return _serverPort; }
            set { _serverPort = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
