/*
 * A protobuf-net message carrying a player's score and number, the resources of both sides, action
 * points, a list of grid entries, a partner id, a name, a rank, a beaten-team count, a league name
 * and a long named lastAddWpTime. Apart from the repeated gridData, every field is optional with a
 * DefaultValue that matches its initial value. Fields that hold the default are therefore left off
 * the wire, and a reader that finds them missing keeps the same default. For example, a message
 * that sets only myScore to 5 serializes to that one field, and every other property reads back as
 * 0 or an empty string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name = @"LeagueBattleScoreBcPacket")]
    public class LeagueBattleScoreBcPacket : IExtensible
    {
        private int _myScore;
        private int _myNumber;
        private int _myResource;
        private int _enemyResource;
        private int _actionPoint;
        private long _partnerId;
        private int _playerRank;
        private int _beatTeamCount;
        private long _lastAddWpTime;
        /// <summary>
        /// This keeps any fields numbered beyond 12 or otherwise undeclared, which are created only
        /// on demand through GetExtensionObject.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// This list is never null. Items received under tag 5 are appended to it, so a reader sees
        /// an empty list when the sender sent no grid entries.
        /// </summary>
        private readonly List<LeagueBattleGridData> _gridData = new List<LeagueBattleGridData>();
        /// <summary>
        /// This starts as string.Empty to match DefaultValue(""). If the two disagreed, an empty
        /// name would be skipped on write, but a missing field 8 would leave the initializer's
        /// value, so a round trip could change the value.
        /// </summary>
        private string _playerName = string.Empty;
        private string _leagueName = string.Empty;

        public LeagueBattleScoreBcPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Worked case: a myScore of 0 equals the default and is not written, while a myScore of
        /// 300 is written as tag 1 followed by a two-byte varint.
        /// </summary>
        [DefaultValue(0)]
        [ProtoMember(1, IsRequired = false, Name = @"myScore", DataFormat = DataFormat.TwosComplement)]
        public int myScore
        {
            get
            {
                return this._myScore;
            }
            set
            {
                this._myScore = value;
            }
        }

        [DefaultValue(0)]
        [ProtoMember(2, IsRequired = false, Name = @"myNumber", DataFormat = DataFormat.TwosComplement)]
        public int myNumber
        {
            get
            {
                return this._myNumber;
            }
            set
            {
                this._myNumber = value;
            }
        }

        [DefaultValue(0)]
        [ProtoMember(3, IsRequired = false, Name = @"myResource", DataFormat = DataFormat.TwosComplement)]
        public int myResource
        {
            get
            {
                return this._myResource;
            }
            set
            {
                this._myResource = value;
            }
        }

        [DefaultValue(0)]
        [ProtoMember(4, IsRequired = false, Name = @"enemyResource", DataFormat = DataFormat.TwosComplement)]
        public int enemyResource
        {
            get
            {
                return this._enemyResource;
            }
            set
            {
                this._enemyResource = value;
            }
        }

        /// <summary>
        /// The property has only a getter, so callers fill or clear the existing list; they cannot
        /// assign a new one.
        /// </summary>
        [ProtoMember(5, Name = @"gridData", DataFormat = DataFormat.Default)]
        public List<LeagueBattleGridData> gridData
        {
            get
            {
                return this._gridData;
            }
        }

        [DefaultValue(0)]
        [ProtoMember(6, IsRequired = false, Name = @"actionPoint", DataFormat = DataFormat.TwosComplement)]
        public int actionPoint
        {
            get
            {
                return this._actionPoint;
            }
            set
            {
                this._actionPoint = value;
            }
        }

        /// <summary>
        /// 0L is the default, so a partnerId of 0 cannot be told apart on the wire from a missing
        /// one.
        /// </summary>
        [DefaultValue(0L)]
        [ProtoMember(7, IsRequired = false, Name = @"partnerId", DataFormat = DataFormat.TwosComplement)]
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
        /// The setter accepts null. protobuf-net does not write a null string, so the reader then
        /// keeps its initial string.Empty.
        /// </summary>
        [DefaultValue(@"")]
        [ProtoMember(8, IsRequired = false, Name = @"playerName", DataFormat = DataFormat.Default)]
        public string playerName
        {
            get
            {
                return this._playerName;
            }
            set
            {
                this._playerName = value;
            }
        }

        [DefaultValue(0)]
        [ProtoMember(9, IsRequired = false, Name = @"playerRank", DataFormat = DataFormat.TwosComplement)]
        public int playerRank
        {
            get
            {
                return this._playerRank;
            }
            set
            {
                this._playerRank = value;
            }
        }

        [DefaultValue(0)]
        [ProtoMember(10, IsRequired = false, Name = @"beatTeamCount", DataFormat = DataFormat.TwosComplement)]
        public int beatTeamCount
        {
            get
            {
                return this._beatTeamCount;
            }
            set
            {
                this._beatTeamCount = value;
            }
        }

        [DefaultValue(@"")]
        [ProtoMember(11, IsRequired = false, Name = @"leagueName", DataFormat = DataFormat.Default)]
        public string leagueName
        {
            get
            {
                return this._leagueName;
            }
            set
            {
                this._leagueName = value;
            }
        }

        /// <summary>
        /// Field 12 is the highest number declared here. A new field needs a number outside 1 to 12
        /// to stay compatible with existing peers.
        /// </summary>
        [DefaultValue(0L)]
        [ProtoMember(12, IsRequired = false, Name = @"lastAddWpTime", DataFormat = DataFormat.TwosComplement)]
        public long lastAddWpTime
        {
            get
            {
                return this._lastAddWpTime;
            }
            set
            {
                this._lastAddWpTime = value;
            }
        }
    }
}
