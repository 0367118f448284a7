/*
 * Sends one required int, serialId, as field 1. GetActivityListPacketRes returns an int
 * newSerialId with the same encoding.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetActivityListPacket")]
    public class GetActivityListPacket : global::ProtoBuf.IExtensible
    {
        private int _serialId;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// IsRequired makes this written even at 0, so the receiver always gets an explicit value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"serialId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int serialId
        {
            get { return _serialId; }
            set { _serialId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
