/*
 * Sends a talent-node star-rank upgrade with the same layout as UpgradeTalentNodePacket: a 64-bit
 * partnerId at tag 1, an int sequenceId at tag 2 and an int upgradeStarRanks count at tag 3. All
 * three fields are required.
 */
namespace Packet {
    using System;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoBuf.ProtoContract(Name="UpgradeTalentNodeStarRankPacket")]
    public class UpgradeTalentNodeStarRankPacket : ProtoBuf.IExtensible
    {
        private long _partnerId;
        private int _sequenceId;
        private int _upgradeStarRanks;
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
        /// sequenceId shares tag 2 and its type with the level-upgrade request, so code that builds
        /// either request can fill it the same way.
        /// </summary>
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
        /// encoded as a ten-byte varint.
        /// </summary>
        [ProtoBuf.ProtoMember(3, IsRequired=true, Name="upgradeStarRanks", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int upgradeStarRanks
        {
            get
            {
                return this._upgradeStarRanks;
            }
            set
            {
                this._upgradeStarRanks = value;
            }
        }
    }
}
