/*
 * Defines protobuf-net messages for community features: binding an account by id and type,
 * fetching friend reward data for a list of account ids, and claiming a reward by id. The
 * friend-data reply returns CommunityFriendData entries. In each entry, rewardId and rewardState
 * are parallel lists that GetRewardState matches by index, keeping each hit in a local dictionary.
 * The claim reply returns an error code and an Acquisition. Only ProtoMember properties go on the
 * wire; the cache dictionary is local to the object.
 */
using System.Collections.Generic;
using ProtoBuf;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Packet
{
    [ProtoContract(Name = @"CommunityBindingAccountPacket")]
    [global::System.Serializable]
    public class CommunityBindingAccountPacket : IExtensible
    {
        private string _accountId;
        private int _accountType;
        private IExtension extensionObject;

        public CommunityBindingAccountPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// The string is written as a length-prefixed UTF-8 value at tag 1, and the int account
        /// type follows as a varint at tag 2.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"accountId", DataFormat = DataFormat.Default)]
        public string accountId
        {
            get
            {
                return this._accountId;
            }
            set
            {
                this._accountId = value;
            }
        }

        [ProtoMember(2, IsRequired = true, Name = @"accountType", DataFormat = DataFormat.TwosComplement)]
        public int accountType
        {
            get
            {
                return this._accountType;
            }
            set
            {
                this._accountType = value;
            }
        }
    }

    [ProtoContract(Name = @"CommunityBindingAccountPacketRes")]
    [global::System.Serializable]
    public class CommunityBindingAccountPacketRes : IExtensible
    {
        private int _errorCode;
        private IExtension extensionObject;

        public CommunityBindingAccountPacketRes()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = DataFormat.TwosComplement)]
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
    }

    [ProtoContract(Name = @"CommunityFriendData")]
    [global::System.Serializable]
    public class CommunityFriendData : IExtensible
    {
        private int _friendType;
        private int _count;
        /// <summary>
        /// Parallel lists: GetRewardState treats rewardState[i] as the state for rewardId[i]. If
        /// rewardState is shorter than the index where the id matches, the lookup throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private readonly List<long> _rewardId;
        private readonly List<int> _rewardState;
        private IExtension extensionObject;

        /// <summary>
        /// リワードステートキャッシュ
        /// 再取得対策として、単純に受け取り済みのものをキャッシュする
        /// </summary>
        public Dictionary<long, int> RewardStateCache;

        public CommunityFriendData()
        {
            // Because the cache is created here, it is never null on a new instance, and
            // protobuf-net runs this constructor by default when it builds an object during
            // deserialization. The dictionary has no ProtoMember, so it is neither sent nor filled
            // by the serializer.
            RewardStateCache = new Dictionary<long, int>();
            // The readonly lists must exist before deserialization, because their getter-only
            // properties give protobuf-net no way to assign new ones; decoded elements are
            // appended to these instances.
            _rewardId = new List<long>();
            _rewardState = new List<int>();
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true, Name = @"friendType", DataFormat = DataFormat.TwosComplement)]
        public int friendType
        {
            get
            {
                return this._friendType;
            }
            set
            {
                this._friendType = value;
            }
        }

        [ProtoMember(2, IsRequired = true, Name = @"count", DataFormat = DataFormat.TwosComplement)]
        public int count
        {
            get
            {
                return this._count;
            }
            set
            {
                this._count = value;
            }
        }

        /// <summary>
        /// Repeated int64 values written unpacked, one tag-3 entry per id; rewardState follows the
        /// same pattern at tag 4.
        /// </summary>
        [ProtoMember(3, Name = @"rewardId", DataFormat = DataFormat.TwosComplement)]
        public List<long> rewardId
        {
            get
            {
                return _rewardId;
            }
        }

        [ProtoMember(4, Name = @"rewardState", DataFormat = DataFormat.TwosComplement)]
        public List<int> rewardState
        {
            get
            {
                return _rewardState;
            }
        }

        /// <summary>
        /// 報酬受け取り状態を取得する
        /// </summary>
        /// <returns>報酬受け取り状態</returns>
        public int GetRewardState(long rewardId_)
        {
            // A cached id returns at once without scanning, so a later change to rewardState for
            // that id is not seen by this method.
            if (RewardStateCache.ContainsKey(rewardId_))
            {
                return RewardStateCache[rewardId_];
            }

            // Linear scan in which the first matching index wins if an id appears twice. Example:
            // with rewardId [101, 102] and rewardState [1, 0], GetRewardState(102) matches at i =
            // 1, caches 102 → 0 and returns 0.
            for (int i = 0; i < rewardId.Count; ++i)
            {
                if (rewardId[i] == rewardId_)
                {
                    // ContainsKey returned false above, so Add meets no existing key here.
                    RewardStateCache.Add(rewardId_, rewardState[i]);
                    return RewardStateCache[rewardId_];
                }
            }

            // An unknown id returns 0 and is not cached, so every later call for it scans again. A
            // caller cannot tell this result from a stored state of 0.
            return 0;
        }
    }

    [ProtoContract(Name = @"CommunityGetFriendDataPacket")]
    [global::System.Serializable]
    public class CommunityGetFriendDataPacket : IExtensible
    {
        private IExtension extensionObject;
        /// <summary>
        /// Account ids go out as repeated length-prefixed strings at tag 1. The list is
        /// getter-only, so callers add ids to this instance.
        /// </summary>
        private readonly List<string> _accountIds = new List<string>();

        public CommunityGetFriendDataPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, Name = @"accountIds", DataFormat = DataFormat.Default)]
        public List<string> accountIds
        {
            get
            {
                return this._accountIds;
            }
        }
    }

    [ProtoContract(Name = @"CommunityGetFriendDataPacketRes")]
    [global::System.Serializable]
    public class CommunityGetFriendDataPacketRes : IExtensible
    {
        private IExtension extensionObject;
        /// <summary>
        /// Each CommunityFriendData is a nested message written as its own tag-1 record; decoded
        /// entries are appended to this list.
        /// </summary>
        private readonly List<CommunityFriendData> _communityFriendData = new List<CommunityFriendData>();

        public CommunityGetFriendDataPacketRes()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, Name = @"communityFriendData", DataFormat = DataFormat.Default)]
        public List<CommunityFriendData> communityFriendData
        {
            get
            {
                return this._communityFriendData;
            }
        }
    }

    [ProtoContract(Name = @"CommunityGetRewardPacket")]
    [global::System.Serializable]
    public class CommunityGetRewardPacket : IExtensible
    {
        private long _rewardId;
        private IExtension extensionObject;

        public CommunityGetRewardPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true, Name = @"rewardId", DataFormat = DataFormat.TwosComplement)]
        public long rewardId
        {
            get
            {
                return this._rewardId;
            }
            set
            {
                this._rewardId = value;
            }
        }
    }

    [ProtoContract(Name = @"CommunityGetRewardPacketRes")]
    [global::System.Serializable]
    public class CommunityGetRewardPacketRes : IExtensible
    {
        private int _errorCode;
        private Acquisition _items;
        private IExtension extensionObject;

        public CommunityGetRewardPacketRes()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = DataFormat.TwosComplement)]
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

        /// <summary>
        /// Nested Acquisition message, written length-prefixed at tag 2. The property holds
        /// whatever reference is assigned.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"items", DataFormat = DataFormat.Default)]
        public Acquisition items
        {
            get
            {
                return this._items;
            }
            set
            {
                this._items = value;
            }
        }
    }
}
