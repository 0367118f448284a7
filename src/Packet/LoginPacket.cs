/*
 * Carries login data as four optional strings and one required server id, tagged 1 to 5 in the
 * order declared. Strings that equal their default are dropped on write and come back as that
 * default on read, so the receiver can't tell a missing value from a default one. Unknown fields
 * sent by a peer are held in the extension store.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LoginPacket")]
    public class LoginPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Each string field starts at its declared default, so a fresh instance never returns null
        /// here unless a caller assigns null.
        /// </summary>
        private string _languages = "";
        private string _openId = "";
        private string _regionCode = "";
        private int _serverId;
        private string _token = "";
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"languages", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string languages
        {
            get { return _languages; }
            set { _languages = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"openId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string openId
        {
            get { return _openId; }
            set { _openId = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"regionCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string regionCode
        {
            get { return _regionCode; }
            set { _regionCode = value; }
        }

        /// <summary>
        /// The only required member: key byte 0x20 (tag 4, varint) plus the value is written even
        /// when the server id is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int serverId
        {
            get { return _serverId; }
            set { _serverId = value; }
        }

        /// <summary>
        /// A token set to null is skipped on write, the same as one left at its default.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"token", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string token
        {
            get { return _token; }
            set { _token = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
