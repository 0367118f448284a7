/*
 * Carries the battle-start reply: a result code and a battleId at required tags 1 and 2. These are
 * followed by two repeated PartnerHP lists at tags 3 and 4, which use the same element type for
 * both sides.
 */
namespace Packet {
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoContract(Name="TrialTowerStartBattlePacketRes")]
    public class TrialTowerStartBattlePacketRes : IExtensible
    {
        private int _errorCode;
        private int _battleId;
        /// <summary>
        /// Both lists are readonly and never null. Decoded entries are added to these existing
        /// instances, so merging a second payload into the same object appends to the entries
        /// already present.
        /// </summary>
        private readonly List<PartnerHP> _partnerHpList = new List<PartnerHP>();
        private readonly List<PartnerHP> _enemyHPList = new List<PartnerHP>();
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired=true, Name="errorCode", DataFormat=DataFormat.TwosComplement)]
        public int errorCode
        {
            get
            {
                return this._errorCode;
            }
            set
            {
                this._errorCode = value;
            }
        }

        [ProtoMember(2, IsRequired=true, Name="battleId", DataFormat=DataFormat.TwosComplement)]
        public int battleId
        {
            get
            {
                return this._battleId;
            }
            set
            {
                this._battleId = value;
            }
        }

        [ProtoMember(3, Name="partnerHpList", DataFormat=DataFormat.Default)]
        public List<PartnerHP> partnerHpList
        {
            get
            {
                return this._partnerHpList;
            }
        }

        /// <summary>
        /// The contract name keeps the capital HP spelling, unlike partnerHpList. In the binary
        /// encoding, only the tag number 4 identifies the field.
        /// </summary>
        [ProtoMember(4, Name="enemyHPList", DataFormat=DataFormat.Default)]
        public List<PartnerHP> enemyHPList
        {
            get
            {
                return this._enemyHPList;
            }
        }
    }
}
