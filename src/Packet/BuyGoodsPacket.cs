/*
 * Request naming a goods id and a storeId, both required 64-bit values written as varints under
 * tags 1 and 2.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BuyGoodsPacket")]
    public class BuyGoodsPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required, so an id of zero is still sent. The two values are written in tag-number
        /// order, not field-declaration order.
        /// </summary>
        private long _id;
        private long _storeId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"storeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long storeId
        {
            get { return _storeId; }
            set { _storeId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
