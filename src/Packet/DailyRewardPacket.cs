/*
 * Defines the protobuf-net messages for daily rewards. DailyRewardListPacket is an empty request.
 * Its reply carries an error code and six int state and counter fields. DailyRewardPacket names a
 * type, month index and day, and its reply returns an error code and an Acquisition. Every int
 * here is required and written as a varint even when 0, so each reply always carries all its int
 * tags. None of the classes checks ranges: values such as monthIndex or day pass through exactly
 * as set.
 */
using ProtoBuf;

namespace Packet
{
    /// <summary>
    /// Declares no ProtoMember properties, so it serializes to zero bytes unless extension data has
    /// been stored in it.
    /// </summary>
    [ProtoContract(Name = @"DailyRewardListPacket")]
    [global::System.Serializable]
    public class DailyRewardListPacket : IExtensible
    {
        private IExtension extensionObject;

        public DailyRewardListPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [ProtoContract(Name = @"DailyRewardListPacketRes")]
    [global::System.Serializable]
    public class DailyRewardListPacketRes : IExtensible
    {
        private int _errorCode;
        private int _loginCount;
        private int _signState;
        /// <summary>
        /// Plain int fields. Nothing in this class reads signState, rewardState or serialLoginState
        /// as flags or enums; the values are carried as received.
        /// </summary>
        private int _rewardState;
        private int _monthIndex;
        private int _serialLoginState;
        private int _backSignCount;
        private IExtension extensionObject;

        public DailyRewardListPacketRes()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Tags 1 to 7 fix the wire layout of this reply. Renumbering any of them breaks decoding
        /// against the other side.
        /// </summary>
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

        [ProtoMember(2, IsRequired = true, Name = @"loginCount", DataFormat = DataFormat.TwosComplement)]
        public int loginCount
        {
            get
            {
                return this._loginCount;
            }
            set
            {
                this._loginCount = value;
            }
        }

        [ProtoMember(3, IsRequired = true, Name = @"signState", DataFormat = DataFormat.TwosComplement)]
        public int signState
        {
            get
            {
                return this._signState;
            }
            set
            {
                this._signState = value;
            }
        }

        [ProtoMember(4, IsRequired = true, Name = @"rewardState", DataFormat = DataFormat.TwosComplement)]
        public int rewardState
        {
            get
            {
                return this._rewardState;
            }
            set
            {
                this._rewardState = value;
            }
        }

        [ProtoMember(5, IsRequired = true, Name = @"monthIndex", DataFormat = DataFormat.TwosComplement)]
        public int monthIndex
        {
            get
            {
                return this._monthIndex;
            }
            set
            {
                this._monthIndex = value;
            }
        }

        [ProtoMember(6, IsRequired = true, Name = @"serialLoginState", DataFormat = DataFormat.TwosComplement)]
        public int serialLoginState
        {
            get
            {
                return this._serialLoginState;
            }
            set
            {
                this._serialLoginState = value;
            }
        }

        [ProtoMember(7, IsRequired = true, Name = @"backSignCount", DataFormat = DataFormat.TwosComplement)]
        public int backSignCount
        {
            get
            {
                return this._backSignCount;
            }
            set
            {
                this._backSignCount = value;
            }
        }
    }

    /// <summary>
    /// Tags 1 to 3 carry type, monthIndex and day. The tag numbers, not the property order, decide
    /// where each value sits on the wire.
    /// </summary>
    [ProtoContract(Name = @"DailyRewardPacket")]
    [global::System.Serializable]
    public class DailyRewardPacket : IExtensible
    {
        private int _type;
        private int _monthIndex;
        private int _day;
        private IExtension extensionObject;

        public DailyRewardPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// IsRequired makes protobuf-net write 0 as well, so every request carries all three tags.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public int type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        [ProtoMember(2, IsRequired = true, Name = @"monthIndex", DataFormat = DataFormat.TwosComplement)]
        public int monthIndex
        {
            get
            {
                return this._monthIndex;
            }
            set
            {
                this._monthIndex = value;
            }
        }

        [ProtoMember(3, IsRequired = true, Name = @"day", DataFormat = DataFormat.TwosComplement)]
        public int day
        {
            get
            {
                return this._day;
            }
            set
            {
                this._day = value;
            }
        }
    }

    [ProtoContract(Name = @"DailyRewardPacketRes")]
    [global::System.Serializable]
    public class DailyRewardPacketRes : IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// Holds a reference to an Acquisition message; it is null until assigned or read from the
        /// wire.
        /// </summary>
        private Acquisition _rewardItem;
        private IExtension extensionObject;

        public DailyRewardPacketRes()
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
        /// Nested Acquisition written length-prefixed at tag 2, holding whatever reference is
        /// assigned.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"rewardItem", DataFormat = DataFormat.Default)]
        public Acquisition rewardItem
        {
            get
            {
                return this._rewardItem;
            }
            set
            {
                this._rewardItem = value;
            }
        }
    }
}
