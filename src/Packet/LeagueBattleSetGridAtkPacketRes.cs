/*
 * A protobuf-net reply with an error code, a result flag, a bonus flag, two optional nested
 * LeagueBattlePvpResultPower breakdowns (myResult and pkResult), an int wpAmount and a long
 * lastRecoverTime. The first three fields are required and always written. The other four are
 * optional and omitted when they hold their defaults.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name = @"LeagueBattleSetGridAtkPacketRes")]
    public class LeagueBattleSetGridAtkPacketRes : IExtensible
    {
        private int _errorCode;
        private bool _result;
        private bool _isBonus;
        private LeagueBattlePvpResultPower _myResult;
        private LeagueBattlePvpResultPower _pkResult;
        private int _wpAmount;
        private long _lastRecoverTime;
        /// <summary>
        /// This keeps any fields the peer sends beyond numbers 1 to 7 and is created only on
        /// demand.
        /// </summary>
        private IExtension extensionObject;

        public LeagueBattleSetGridAtkPacketRes()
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

        [ProtoMember(2, IsRequired = true, Name = @"result", DataFormat = DataFormat.Default)]
        public bool result
        {
            get
            {
                return this._result;
            }
            set
            {
                this._result = value;
            }
        }

        [ProtoMember(3, IsRequired = true, Name = @"isBonus", DataFormat = DataFormat.Default)]
        public bool isBonus
        {
            get
            {
                return this._isBonus;
            }
            set
            {
                this._isBonus = value;
            }
        }

        /// <summary>
        /// The default is null, so when the sender leaves this field out the property stays null
        /// after reading. Any reader must check for null before using its values.
        /// </summary>
        [DefaultValue(null)]
        [ProtoMember(4, IsRequired = false, Name = @"myResult", DataFormat = DataFormat.Default)]
        public LeagueBattlePvpResultPower myResult
        {
            get
            {
                return this._myResult;
            }
            set
            {
                this._myResult = value;
            }
        }

        /// <summary>
        /// The same rule applies as for myResult. The two breakdowns are independent, so one may
        /// arrive without the other.
        /// </summary>
        [DefaultValue(null)]
        [ProtoMember(5, IsRequired = false, Name = @"pkResult", DataFormat = DataFormat.Default)]
        public LeagueBattlePvpResultPower pkResult
        {
            get
            {
                return this._pkResult;
            }
            set
            {
                this._pkResult = value;
            }
        }

        /// <summary>
        /// A wpAmount of 0 is not sent and reads back as 0. Any nonzero value is written, and a
        /// negative value takes a ten-byte varint.
        /// </summary>
        [DefaultValue(0)]
        [ProtoMember(6, IsRequired = false, Name = @"wpAmount", DataFormat = DataFormat.TwosComplement)]
        public int wpAmount
        {
            get
            {
                return this._wpAmount;
            }
            set
            {
                this._wpAmount = value;
            }
        }

        /// <summary>
        /// The default is 0L, so a zero value is omitted, and a reader that finds no field 7 sees
        /// 0.
        /// </summary>
        [DefaultValue(0L)]
        [ProtoMember(7, IsRequired = false, Name = @"lastRecoverTime", DataFormat = DataFormat.TwosComplement)]
        public long lastRecoverTime
        {
            get
            {
                return this._lastRecoverTime;
            }
            set
            {
                this._lastRecoverTime = value;
            }
        }
    }
}
