/*
 * Response with only a required int errorCode at tag 1. It is written even when zero, and fields
 * this class does not declare are kept in the extension object.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [ProtoContract(Name="SetTutorialProgressPacketRes"), Serializable]
    public class SetTutorialProgressPacketRes : IExtensible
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
