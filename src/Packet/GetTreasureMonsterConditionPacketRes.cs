/*
 * Carries only a required errorCode at field 1, written as a varint even when it is zero; any
 * other fields found on read are kept in the extension object and reproduced on the next write.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetTreasureMonsterConditionPacketRes")]
    public class GetTreasureMonsterConditionPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
