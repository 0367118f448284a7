/*
 * Names a partner by 64-bit ID at tag 1 and a bonding entry by int ID at tag 2. Both fields are
 * required and varint-encoded, so zeros are still sent.
 */
namespace Packet {
    using System;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoBuf.ProtoContract(Name="UpPartnerBondingPacket")]
    public class UpPartnerBondingPacket : ProtoBuf.IExtensible
    {
        private long _partnerId;
        private int _bondingId;
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// partnerId is a long while bondingId is an int, which matches the 64-bit partner IDs
        /// carried in TrialTowerStartBattlePacket.partnerIds.
        /// </summary>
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

        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="bondingId", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int bondingId
        {
            get
            {
                return this._bondingId;
            }
            set
            {
                this._bondingId = value;
            }
        }
    }
}
