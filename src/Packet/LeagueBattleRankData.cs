/*
 * A protobuf-net message for one ranking row: a rank, a leader partner id, a player name and
 * level, a league name, a score, a count named breakTeamNumber and a lucky-gift flag. Fields 1 to
 * 7 are required and always written. Field 8 is optional with a default of false.
 * System.ComponentModel is imported only for the DefaultValue attribute on that last field.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name = @"LeagueBattleRankData")]
    public class LeagueBattleRankData : IExtensible
    {
        private int _rank;
        private long _leaderPartnerId;
        private string _playerName;
        private int _playerLv;
        private string _leagueName;
        private int _score;
        private int _breakTeamNumber;
        private bool _isGetLuckyGift;
        /// <summary>
        /// This keeps any fields a peer sends beyond numbers 1 to 8, so a read followed by a write
        /// does not drop them.
        /// </summary>
        private IExtension extensionObject;

        public LeagueBattleRankData()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// rank is a plain int with no range check, so the class accepts 0 or a negative value as
        /// readily as 1.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"rank", DataFormat = DataFormat.TwosComplement)]
        public int rank
        {
            get
            {
                return this._rank;
            }
            set
            {
                this._rank = value;
            }
        }

        [ProtoMember(2, IsRequired = true, Name = @"leaderPartnerId", DataFormat = DataFormat.TwosComplement)]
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

        /// <summary>
        /// Strings are written as length-prefixed UTF-8. The backing fields have no initializer, so
        /// a name that is never set is null rather than empty.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"playerName", DataFormat = DataFormat.Default)]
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

        [ProtoMember(4, IsRequired = true, Name = @"playerLv", DataFormat = DataFormat.TwosComplement)]
        public int playerLv
        {
            get
            {
                return this._playerLv;
            }
            set
            {
                this._playerLv = value;
            }
        }

        [ProtoMember(5, IsRequired = true, Name = @"leagueName", DataFormat = DataFormat.Default)]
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

        [ProtoMember(6, IsRequired = true, Name = @"score", DataFormat = DataFormat.TwosComplement)]
        public int score
        {
            get
            {
                return this._score;
            }
            set
            {
                this._score = value;
            }
        }

        [ProtoMember(7, IsRequired = true, Name = @"breakTeamNumber", DataFormat = DataFormat.TwosComplement)]
        public int breakTeamNumber
        {
            get
            {
                return this._breakTeamNumber;
            }
            set
            {
                this._breakTeamNumber = value;
            }
        }

        /// <summary>
        /// The field is optional and its default is false, so a false value is left off the wire,
        /// and a reader that finds no field 8 keeps its initial false. Only true costs bytes: one
        /// tag byte plus one value byte.
        /// </summary>
        [DefaultValue(false)]
        [ProtoMember(8, IsRequired = false, Name = @"isGetLuckyGift", DataFormat = DataFormat.Default)]
        public bool isGetLuckyGift
        {
            get
            {
                return this._isGetLuckyGift;
            }
            set
            {
                this._isGetLuckyGift = value;
            }
        }
    }
}
