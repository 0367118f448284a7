/*
 * Response with only a required int errorCode at tag 1. Because it is required, a zero code is
 * still written, and unknown fields go to the extension object.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [Serializable, ProtoContract(Name="SendGiftToFriendPacketRes")]
    public class SendGiftToFriendPacketRes : IExtensible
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
