/*
 * Request with three required members: a 64-bit partnerId, an int partId and an int
 * probabilityUpTimes, under tags 1 to 3. protobuf-net writes all three in every encoding, so the
 * receiver gets explicit zeros rather than missing fields.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [Serializable, ProtoContract(Name="StrengthenEquipmentPacket")]
    public class StrengthenEquipmentPacket : IExtensible
    {
        private long _partnerId;
        private int _partId;
        private int _probabilityUpTimes;
        private IExtension extensionObject;
        
        [ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="partnerId")]
        public long partnerId
        {
            get
            {
                return this._partnerId;
            }
            set
            {
                this._partnerId = value;
            }
        }
        
        /// <summary>
        /// An int that names a part. This class does not check that the value falls in any range.
        /// </summary>
        [ProtoMember(2, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="partId")]
        public int partId
        {
            get
            {
                return this._partId;
            }
            set
            {
                this._partId = value;
            }
        }
        
        /// <summary>
        /// A count sent as a required int. Zero is still written, and a negative value takes ten
        /// bytes on the wire because of the two's-complement varint format.
        /// </summary>
        [ProtoMember(3, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="probabilityUpTimes")]
        public int probabilityUpTimes
        {
            get
            {
                return this._probabilityUpTimes;
            }
            set
            {
                this._probabilityUpTimes = value;
            }
        }
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
