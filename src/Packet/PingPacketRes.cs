/*
 * Returns one required long, time, as field 1 in reply to a ping.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PingPacketRes")]
    public class PingPacketRes : global::ProtoBuf.IExtensible
    {
        private long _time;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Written even at 0; a value that fits in 7 bits costs one byte after the key 0x08.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long time
        {
            get { return _time; }
            set { _time = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
