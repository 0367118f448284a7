/*
 * Sends a talent-node upgrade as three required varint fields: the partner's 64-bit ID at tag 1,
 * an int sequenceId at tag 2 and an int upgradeLvs count at tag 3. Each one is written even when
 * it is zero.
 */
namespace Packet {
    using System;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoBuf.ProtoContract(Name="UpgradeTalentNodePacket")]
    public class UpgradeTalentNodePacket : ProtoBuf.IExtensible
    {
        private long _partnerId;
        private int _sequenceId;
        private int _upgradeLvs;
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

        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="sequenceId", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int sequenceId
        {
            get
            {
                return this._sequenceId;
            }
            set
            {
                this._sequenceId = value;
            }
        }

        /// <summary>
        /// This class does no range check, so any int is serialized as-is, and a negative count is
        /// encoded as a ten-byte varint under TwosComplement.
        /// </summary>
        [ProtoBuf.ProtoMember(3, IsRequired=true, Name="upgradeLvs", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int upgradeLvs
        {
            get
            {
                return this._upgradeLvs;
            }
            set
            {
                this._upgradeLvs = value;
            }
        }
    }
}
