/*
 * A protobuf-net message carrying one required int mailAmount as field 1, always written as a
 * varint; for example 5 encodes as 0x08 0x05, and 200 takes three bytes in all.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetMailAmountPacketRes")]
    public class GetMailAmountPacketRes : global::ProtoBuf.IExtensible
    {
        private int _mailAmount;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"mailAmount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mailAmount
        {
            get { return _mailAmount; }
            set { _mailAmount = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
