/*
 * Returns an errorCode together with an isReady value. Both are required, so a reply with code 0
 * and isReady false is still the four bytes 08 00 10 00.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CobattleChangeReadyStatePacketRes")]
    public class CobattleChangeReadyStatePacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// isReady travels as varint 0 or 1, and nothing in the class ties it to errorCode.
        /// </summary>
        private bool _isReady;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"isReady", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public bool isReady
        {
            get { return _isReady; }
            set { _isReady = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
