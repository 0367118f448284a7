/*
 * Protobuf-net reply with a single required errorCode at tag 1, plus the extension holder for
 * fields outside the contract.
 */
namespace Packet
{
    using ProtoBuf;
    using System;

    [ProtoContract(Name="ExchangeCodePacketRes"), Serializable]
    public class ExchangeCodePacketRes : IExtensible
    {
        private int _errorCode;
        private IExtension extensionObject;

        public ExchangeCodePacketRes()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Required, so a zero errorCode is still written, and the reader expects tag 1 to be
        /// present.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="errorCode", DataFormat=DataFormat.TwosComplement)]
        public int errorCode
        {
            get
            {
                return this._errorCode;
            }
            set
            {
                this._errorCode = value;
            }
        }
    }
}
