/*
 * Returns a list of systemId values and a required errorCode on tag 2. The list may be empty but
 * is never null.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CheckSystemSwitchPacketRes")]
    public class CheckSystemSwitchPacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is not packed, so each id is written as its own tag-1 varint. For ids 3 and 7
        /// the bytes are 08 03 08 07. Duplicates are kept as sent, and appending on read preserves
        /// their order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _systemId = new global::System.Collections.Generic.List<int>();
        private int _errorCode;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"systemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> systemId
        {
            get { return _systemId; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
