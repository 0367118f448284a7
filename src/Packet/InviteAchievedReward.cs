/*
 * Protobuf-net record of one invite reward tier: its index, the reward items and the achieved
 * count it requires. rewardState has no ProtoMember attribute, so protobuf-net neither writes nor
 * reads it, and it keeps whatever value is set locally.
 */
namespace Packet
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;

    [Serializable, ProtoContract(Name="InviteAchievedReward")]
    public class InviteAchievedReward : IExtensible
    {
        private int rewardState_;
        private int _index;
        private int _requiredAchievedCount;
        private IExtension extensionObject;
        /// <summary>
        /// Readonly and preinitialised, so rewards is never null; deserializing adds ItemAmount
        /// entries into this list.
        /// </summary>
        private readonly List<ItemAmount> _rewards = new List<ItemAmount>();

        public InviteAchievedReward()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        public int rewardState
        {
            get
            {
                return this.rewardState_;
            }
            set
            {
                this.rewardState_ = value;
            }
        }

        [ProtoMember(1, IsRequired=true, Name="index", DataFormat=DataFormat.TwosComplement)]
        public int index
        {
            get
            {
                return this._index;
            }
            set
            {
                this._index = value;
            }
        }

        [ProtoMember(2, Name="rewards", DataFormat=DataFormat.Default)]
        public List<ItemAmount> rewards =>
            this._rewards;

        /// <summary>
        /// Tag 3 comes after the repeated rewards at tag 2; the tag numbers, not the declaration
        /// order, fix the wire layout.
        /// </summary>
        [ProtoMember(3, IsRequired=true, Name="requiredAchievedCount", DataFormat=DataFormat.TwosComplement)]
        public int requiredAchievedCount
        {
            get
            {
                return this._requiredAchievedCount;
            }
            set
            {
                this._requiredAchievedCount = value;
            }
        }
    }
}
