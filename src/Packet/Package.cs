/*
 * Describes a package as a protobuf message: required id, lucky flag, acquisition and double count
 * fields, two repeated lists, and an extension slot for fields the contract does not map. IsLucky
 * combines the flag with the list contents, so a package counts as lucky only when isLucky equals
 * 1 and luckyPack holds at least one entry.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Packet
{
    [Serializable]
    [ProtoContract(Name = "Package")]
    public class Package : IExtensible
    {
        /// <summary>
        /// Value of isLucky that marks a lucky package; any other value, including the default 0,
        /// reads as not lucky.
        /// </summary>
        private const int LUCKY_YES = 1;

        private int _packageId;
        private int _isLucky;
        private Acquisition _acquisition;
        private int _doubleCount;
        /// <summary>
        /// Storage for protobuf fields the contract does not map, handed out through IExtensible.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// The repeated fields are readonly and have no setter, so protobuf-net fills them by
        /// adding to these lists; they start empty and are never null.
        /// </summary>
        private readonly List<Pack> _luckyPack = new List<Pack>();
        private readonly List<ActivityBonus> _activityBonus = new List<ActivityBonus>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        public bool IsLucky()
        {
            // Both checks are needed: a flag of 1 with an empty luckyPack still returns false.
            return isLucky.Equals(LUCKY_YES) && luckyPack != null && luckyPack.Count > 0;
        }

        [ProtoMember(1, IsRequired = true, Name = "packageId", DataFormat = DataFormat.TwosComplement)]
        public int packageId
        {
            get { return _packageId; }
            set { _packageId = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = "isLucky", DataFormat = DataFormat.TwosComplement)]
        public int isLucky
        {
            get { return _isLucky; }
            set { _isLucky = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = "acquisition", DataFormat = DataFormat.Default)]
        public Acquisition acquisition
        {
            get { return _acquisition; }
            set { _acquisition = value; }
        }

        [ProtoMember(4, Name = "luckyPack", DataFormat = DataFormat.Default)]
        public List<Pack> luckyPack
        {
            get { return _luckyPack; }
        }

        [ProtoMember(5, IsRequired = true, Name = "doubleCount", DataFormat = DataFormat.TwosComplement)]
        public int doubleCount
        {
            get { return _doubleCount; }
            set { _doubleCount = value; }
        }

        [ProtoMember(6, Name = "activityBonus", DataFormat = DataFormat.Default)]
        public List<ActivityBonus> activityBonus
        {
            get { return _activityBonus; }
        }
    }
}
