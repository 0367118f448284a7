/*
 * Protobuf-net message with one required friendSid at tag 1, under its own contract name
 * "DeleteInvitePacket".
 */
namespace Packet
{
    using System;
    using ProtoBuf;

    [Serializable, ProtoContract(Name="DeleteInvitePacket")]
    public class DeleteInvitePacket : IExtensible
    {
        private int _friendSid;
        private IExtension extensionObject;

        public DeleteInvitePacket()
        {
        }

        /// <summary>
        /// Explicit interface member that protobuf-net calls to store or fetch unknown fields; the
        /// holder is allocated only when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => 
            Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);

        [ProtoMember(1, IsRequired=true, Name="friendSid", DataFormat=DataFormat.TwosComplement)]
        public int friendSid
        {
            get => 
                this._friendSid;
            set => 
                this._friendSid = value;
        }
    }
}
