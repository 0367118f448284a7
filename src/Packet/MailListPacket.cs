/*
 * Asks for the mail list with one required int, systemState, as field 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MailListPacket")]
    public class MailListPacket : global::ProtoBuf.IExtensible
    {
        private int _systemState;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Always written, even at 0, because IsRequired is true; no enum constrains it, so any int
        /// passes through.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"systemState", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int systemState
        {
            get { return _systemState; }
            set { _systemState = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
