using ProtoBuf;
using System;
namespace Packet
{
    /// <summary>
    /// Request to take the gift a friend sent, identified by the friend's required int id.
    /// </summary>
    [Serializable, ProtoContract(Name="ReceiveFriendGiftPacket")]
    public class ReceiveFriendGiftPacket : IExtensible
    {
        private int _id;
        private IExtension extensionObject;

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
