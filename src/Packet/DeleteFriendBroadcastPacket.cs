/*
 * Protobuf-net message that carries one friend sid as required field 1. Fields that protobuf-net
 * reads but does not recognise are kept in the extension object, which is created only when asked
 * for with createIfMissing.
 */
namespace Packet
{
    using System;
    using ProtoBuf;

    [ProtoContract(Name="DeleteFriendBroadcastPacket"), Serializable]
    public class DeleteFriendBroadcastPacket : IExtensible
    {
        private int _friendSid;
        private IExtension extensionObject;

        public DeleteFriendBroadcastPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => 
            Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);

        /// <summary>
        /// TwosComplement writes the int as a plain varint, so a negative sid takes ten bytes on
        /// the wire.
        /// </summary>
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
