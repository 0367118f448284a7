/*
 * Identifies one equipment part to upgrade: the partner's 64-bit ID at tag 1 and an int partId at
 * tag 2, both required and varint-encoded.
 */
namespace Packet {
    using System;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoBuf.ProtoContract(Name="UpgradeEquipmentPacket")]
    public class UpgradeEquipmentPacket : ProtoBuf.IExtensible
    {
        private long _partnerId;
        private int _partId;
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoBuf.ProtoMember(1, IsRequired=true, Name="partnerId", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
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
        /// Because the field is required, a partId of zero is still sent instead of being left out
        /// as a default value.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="partId", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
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
    }
}
