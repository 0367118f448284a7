/*
 * A protobuf-net message carrying two required values, a long countryId as field 1 and an int
 * startCount as field 2, both always written as varints.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetStarGatherRewardPacket")]
    public class GetStarGatherRewardPacket : global::ProtoBuf.IExtensible
    {
        private long _countryId;
        private int _startCount;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"countryId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long countryId
        {
            get { return _countryId; }
            set { _countryId = value; }
        }

        /// <summary>
        /// Because both fields are required, countryId 0 with startCount 0 still serializes to four
        /// bytes: 0x08 0x00 0x10 0x00.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"startCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int startCount
        {
            get { return _startCount; }
            set { _startCount = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
