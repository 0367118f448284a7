/*
 * Carries a required 64-bit storeId and a required int type, which protobuf-net writes under tags
 * 1 and 2. Peers match fields by tag number, not by property name, so a property can be renamed
 * without breaking them but renumbering a tag does break them.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [Serializable, ProtoContract(Name="RefreshGoodsPacket")]
    public class RefreshGoodsPacket : IExtensible
    {
        private long _storeId;
        private int _type;
        private IExtension extensionObject;
        
        /// <summary>
        /// Written as a varint of the two's-complement value, so a negative id takes ten bytes on
        /// the wire.
        /// </summary>
        [ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="storeId")]
        public long storeId
        {
            get
            {
                return this._storeId;
            }
            set
            {
                this._storeId = value;
            }
        }
        
        [ProtoMember(2, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="type")]
        public int type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
