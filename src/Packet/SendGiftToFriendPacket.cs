/*
 * Request that carries one required int id at tag 1, written by protobuf-net as a two's-complement
 * varint.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [Serializable, ProtoContract(Name="SendGiftToFriendPacket")]
    public class SendGiftToFriendPacket : IExtensible
    {
        private int _id;
        private IExtension extensionObject;

        /// <summary>
        /// Declared as int, while the partnerId members in sibling messages are long.
        /// </summary>
        [ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="id")]
        public int id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
