/*
 * A protobuf-net message carrying one required long countryId as field 1. It is always written as
 * a plain varint, so 0 still costs two bytes and a negative id costs eleven.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetStarGatherListPacket")]
    public class GetStarGatherListPacket : global::ProtoBuf.IExtensible
    {
        private long _countryId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"countryId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long countryId
        {
            get { return _countryId; }
            set { _countryId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
