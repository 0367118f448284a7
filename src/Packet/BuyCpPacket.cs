/*
 * Request message holding one required 32-bit Id at tag 1, always written even when it is zero.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BuyCpPacket")]
    public class BuyCpPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// An int here, where BuyBpPacket uses long, so values outside int range cannot be stored
        /// in this field.
        /// </summary>
        private int _Id;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
