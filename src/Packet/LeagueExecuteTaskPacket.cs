/*
 * Defines a protobuf-net request message carrying one required long taskId as field 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueExecuteTaskPacket")]
    public class LeagueExecuteTaskPacket : global::ProtoBuf.IExtensible
    {
        private long _taskId;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// A plain varint written even at zero. Because it is declared long, values beyond the int
        /// range fit, and a negative one takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"taskId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long taskId
        {
            get { return _taskId; }
            set { _taskId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
