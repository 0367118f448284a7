/*
 * Pairs a required int count at tag 1 with a required long missionId at tag 2, and always
 * serializes both.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RaidPacket")]
    public class RaidPacket : global::ProtoBuf.IExtensible
    {
        private int _count;
        private long _missionId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }

        /// <summary>
        /// missionId is a 64-bit field. As a varint it takes one byte for values up to 127 and up
        /// to ten bytes for large or negative values, so the peer must read it into a 64-bit type.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"missionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long missionId
        {
            get { return _missionId; }
            set { _missionId = value; }
        }

        /// <summary>
        /// Lazily allocated store for fields with tags this class does not declare, so they
        /// round-trip unchanged.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
