/*
 * Lists floor rewards as a protobuf-net message: a required int result code at tag 1 and a
 * repeated TrialTowerFloorReward field at tag 2, where each element is written as its own
 * length-delimited entry.
 */
namespace Packet {
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoContract(Name="TrialTowerSearchRewardPacketRes")]
    public class TrialTowerSearchRewardPacketRes : IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// Readonly and created up front, so the list is never null. Reading appends into this
        /// instance rather than replacing it, and an empty list writes nothing for tag 2.
        /// </summary>
        private readonly List<TrialTowerFloorReward> _rewardList = new List<TrialTowerFloorReward>();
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

        [ProtoMember(2, Name="rewardList", DataFormat=DataFormat.Default)]
        public List<TrialTowerFloorReward> rewardList
        {
            get
            {
                return this._rewardList;
            }
        }
    }
}
