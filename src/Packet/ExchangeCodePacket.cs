/*
 * Protobuf-net request that carries one required string, exchangeCode, at tag 1, with the usual
 * extension holder.
 */
namespace Packet
{
    using ProtoBuf;
    using System;

    [Serializable, ProtoContract(Name="ExchangeCodePacket")]
    public class ExchangeCodePacket : IExtensible
    {
        private string _exchangeCode;
        private IExtension extensionObject;

        public ExchangeCodePacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// DataFormat.Default writes the string as length-prefixed UTF-8 bytes, so the tag name and
        /// field number must match the peer's schema.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="exchangeCode", DataFormat=DataFormat.Default)]
        public string exchangeCode
        {
            get
            {
                return this._exchangeCode;
            }
            set
            {
                this._exchangeCode = value;
            }
        }
    }
}
