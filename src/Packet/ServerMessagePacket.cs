/*
 * Carries only a required int errorCode at tag 1. This is the same wire layout as the single-field
 * response classes here, so the bytes of one decode cleanly as another.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [ProtoContract(Name="ServerMessagePacket"), Serializable]
    public class ServerMessagePacket : IExtensible
    {
        private int _errorCode;
        private IExtension extensionObject;
        
        [ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="errorCode")]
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
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
