/*
 * Replies with a required errorCode and a required 64-bit finishTime. Because both are required,
 * protobuf-net writes each even when it is 0, so both tags are present in every message this class
 * writes.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeStartPacketRes")]
    public class AngelEyeStartPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        private long _finishTime;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// The value is passed through unchanged. As a long it keeps values beyond int range, and a
        /// negative value costs ten varint bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"finishTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long finishTime
        {
            get { return _finishTime; }
            set { _finishTime = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
