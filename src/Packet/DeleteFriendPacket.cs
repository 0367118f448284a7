/*
 * Protobuf-net message that holds a single required int id at tag 1, with the usual extension
 * holder for fields outside this contract.
 */
namespace Packet
{
    using System;
    using ProtoBuf;

    [ProtoContract(Name="DeleteFriendPacket"), Serializable]
    public class DeleteFriendPacket : IExtensible
    {
        private int _id;
        private IExtension extensionObject;

        public DeleteFriendPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => 
            Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);

        /// <summary>
        /// Because the field is marked required, protobuf-net writes it every time, even when id is
        /// zero.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="id", DataFormat=DataFormat.TwosComplement)]
        public int id
        {
            get => 
                this._id;
            set => 
                this._id = value;
        }
    }
}
