/*
 * Carries a data string together with an isAll flag and a partyToken. The class never parses data.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CobattleActionSyncPacket")]
    public class CobattleActionSyncPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// data defaults to "" and is skipped when empty, so a receiver cannot tell an unset value
        /// from an empty one.
        /// </summary>
        private string _data = "";
        /// <summary>
        /// isAll is required, so it goes out as varint 0 or 1 even when false.
        /// </summary>
        private bool _isAll;
        /// <summary>
        /// partyToken is a required long, so the full 64-bit range is carried, and negative tokens
        /// cost ten bytes.
        /// </summary>
        private long _partyToken;
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string data
        {
            get { return _data; }
            set { _data = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"isAll", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public bool isAll
        {
            get { return _isAll; }
            set { _isAll = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"partyToken", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long partyToken
        {
            get { return _partyToken; }
            set { _partyToken = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
