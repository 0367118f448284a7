/*
 * Carries one required 64-bit value, times, at tag 1, which is always written.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SyncServerTimesPacket")]
    public class SyncServerTimesPacket : global::ProtoBuf.IExtensible
    {
        private long _times;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// As a varint, larger values need more bytes: a value near 10^12 takes six. The peer must
        /// decode it as 64-bit to avoid truncation.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long times
        {
            get { return _times; }
            set { _times = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
