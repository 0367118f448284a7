/*
 * Protobuf-net reply with a single required errorCode at tag 1, plus the extension holder that
 * protobuf-net uses for fields outside this contract.
 */
namespace Packet
{
    using ProtoBuf;
    using System;

    [ProtoContract(Name="DeleteMailPacketRes"), Serializable]
    public class DeleteMailPacketRes : IExtensible
    {
        private int _errorCode;
        private IExtension extensionObject;

        public DeleteMailPacketRes()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Required, so the field is written even when errorCode is zero, and a reader expects tag
        /// 1 to be present.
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
