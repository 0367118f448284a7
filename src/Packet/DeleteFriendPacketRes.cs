/*
 * Protobuf-net reply that carries one required errorCode at tag 1. Unrecognised fields read from
 * the wire go into the lazily created extension object.
 */
namespace Packet
{
    using System;
    using ProtoBuf;

    [ProtoContract(Name="DeleteFriendPacketRes"), Serializable]
    public class DeleteFriendPacketRes : IExtensible
    {
        private int _errorCode;
        private IExtension extensionObject;

        public DeleteFriendPacketRes()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => 
            Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);

        /// <summary>
        /// Tag 1 and the fixed Name must match the peer's schema; renaming the C# property alone
        /// does not change the wire format.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="errorCode", DataFormat=DataFormat.TwosComplement)]
        public int errorCode
        {
            get => 
                this._errorCode;
            set => 
                this._errorCode = value;
        }
    }
}
