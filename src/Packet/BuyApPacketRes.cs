/*
 * Response to BuyApPacket, carrying an optional apAmount Pack at tag 1 and a required buyApTime
 * and errorCode at tags 2 and 3.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BuyApPacketRes")]
    public class BuyApPacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Null by default and skipped on write while null. A response that only reports an
        /// errorCode can leave it unset, so readers must null-check it.
        /// </summary>
        private global::Packet.Pack _apAmount = null;
        private int _buyApTime;
        private int _errorCode;
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"apAmount", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Pack apAmount
        {
            get { return _apAmount; }
            set { _apAmount = value; }
        }

        /// <summary>
        /// Required, like errorCode, so both are emitted even when zero and a reader always finds
        /// them set.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"buyApTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int buyApTime
        {
            get { return _buyApTime; }
            set { _buyApTime = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
