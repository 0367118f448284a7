/*
 * A protobuf-net message describing one team: its id, a nested RivalPartnerInfo, the owner's name,
 * rank and league role, an own flag, a leader partner id, a repeated list of partner ids and a
 * total power. Every field except partnerIds is optional with a DefaultValue that matches its
 * initial value, so values at their defaults are omitted on write and restored on read by their
 * absence. The nested LeagueMemberClass enum types field 4, which is sent as its integer value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name = @"LeagueBattleTeamData")]
    public class LeagueBattleTeamData : IExtensible
    {
        private long _teamId;
        /// <summary>
        /// Despite its name, this holds a single RivalPartnerInfo message rather than a list. The
        /// partner ids travel separately in partnerIds.
        /// </summary>
        private RivalPartnerInfo _characterList;
        private LeagueBattleTeamData.LeagueMemberClass _leagueMemberClass;
        private int _playerRank;
        private bool _own;
        private long _leaderPartnerId;
        private int _totalPower;
        private IExtension extensionObject;
        /// <summary>
        /// This starts as string.Empty to agree with DefaultValue("") on playerName, so a missing
        /// field 3 reads as empty, not null.
        /// </summary>
        private string _playerName = string.Empty;
        /// <summary>
        /// This list is never null. A read appends the ids found under tag 8, each written as its
        /// own tagged varint.
        /// </summary>
        private readonly List<long> _partnerIds = new List<long>();

        public LeagueBattleTeamData()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [DefaultValue(0L)]
        [ProtoMember(1, IsRequired = false, Name = @"teamId", DataFormat = DataFormat.TwosComplement)]
        public long teamId
        {
            get
            {
                return this._teamId;
            }
            set
            {
                this._teamId = value;
            }
        }

        /// <summary>
        /// The value is null when field 2 is missing, so check it before use.
        /// </summary>
        [DefaultValue(null)]
        [ProtoMember(2, IsRequired = false, Name = @"characterList", DataFormat = DataFormat.Default)]
        public RivalPartnerInfo characterList
        {
            get
            {
                return this._characterList;
            }
            set
            {
                this._characterList = value;
            }
        }

        [DefaultValue(@"")]
        [ProtoMember(3, IsRequired = false, Name = @"playerName", DataFormat = DataFormat.Default)]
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

        /// <summary>
        /// NORMAL is 0, the same as default(LeagueMemberClass). A NORMAL member is therefore not
        /// written, and any reader without field 4 sees NORMAL. PRESIDENT, by contrast, is written
        /// as tag 4 with the value 1.
        /// </summary>
        [DefaultValue(LeagueBattleTeamData.LeagueMemberClass.NORMAL)]
        [ProtoMember(4, IsRequired = false, Name = @"leagueMemberClass", DataFormat = DataFormat.TwosComplement)]
        public LeagueBattleTeamData.LeagueMemberClass leagueMemberClass
        {
            get
            {
                return this._leagueMemberClass;
            }
            set
            {
                this._leagueMemberClass = value;
            }
        }

        [DefaultValue(0)]
        [ProtoMember(5, IsRequired = false, Name = @"playerRank", DataFormat = DataFormat.TwosComplement)]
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

        /// <summary>
        /// An own value of false is omitted, so only true is sent.
        /// </summary>
        [DefaultValue(false)]
        [ProtoMember(6, IsRequired = false, Name = @"own", DataFormat = DataFormat.Default)]
        public bool own
        {
            get
            {
                return this._own;
            }
            set
            {
                this._own = value;
            }
        }

        [DefaultValue(0L)]
        [ProtoMember(7, IsRequired = false, Name = @"leaderPartnerId", DataFormat = DataFormat.TwosComplement)]
        public long leaderPartnerId
        {
            get
            {
                return this._leaderPartnerId;
            }
            set
            {
                this._leaderPartnerId = value;
            }
        }

        [ProtoMember(8, Name = @"partnerIds", DataFormat = DataFormat.TwosComplement)]
        public List<long> partnerIds
        {
            get
            {
                return this._partnerIds;
            }
        }

        [DefaultValue(0)]
        [ProtoMember(9, IsRequired = false, Name = @"totalPower", DataFormat = DataFormat.TwosComplement)]
        public int totalPower
        {
            get
            {
                return this._totalPower;
            }
            set
            {
                this._totalPower = value;
            }
        }

        /// <summary>
        /// The values 0 to 2 are what goes on the wire, so renumbering a member changes what
        /// existing peers decode.
        /// </summary>
        [ProtoContract(Name = @"LeagueMemberClass")]
        public enum LeagueMemberClass
        {
            [ProtoEnum(Name = @"NORMAL", Value = 0)]
            NORMAL = 0,
            [ProtoEnum(Name = @"PRESIDENT", Value = 1)]
            PRESIDENT = 1,
            [ProtoEnum(Name = @"VICE_PRESIDENT", Value = 2)]
            VICE_PRESIDENT = 2,
        }
    }
}
