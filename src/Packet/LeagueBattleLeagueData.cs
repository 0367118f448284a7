/*
 * A protobuf-net message holding one league's win, loss and tie counts, a leader flag, a partner
 * id and a league name. All six members are marked IsRequired, so each number and flag is written
 * on every serialization, even when it is 0 or false. The class only stores values and checks
 * nothing, so counts may be negative and the name may be null.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name = @"LeagueBattleLeagueData")]
    public class LeagueBattleLeagueData : IExtensible
    {
        private int _leagueWin;
        private int _leagueLose;
        private int _leagueTie;
        private bool _isLeader;
        private long _leaguePartnerId;
        private string _leagueName;
        /// <summary>
        /// GetExtensionObject creates this only when it is asked to. It holds fields whose numbers
        /// this contract does not declare, so they survive a read followed by a write.
        /// </summary>
        private IExtension extensionObject;

        public LeagueBattleLeagueData()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Field numbers 1 to 6 identify the values on the wire, not the property names.
        /// Renumbering a member breaks compatibility with the peer, while the Name text only labels
        /// the field.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"leagueWin", DataFormat = DataFormat.TwosComplement)]
        public int leagueWin
        {
            get
            {
                return this._leagueWin;
            }
            set
            {
                this._leagueWin = value;
            }
        }

        [ProtoMember(2, IsRequired = true, Name = @"leagueLose", DataFormat = DataFormat.TwosComplement)]
        public int leagueLose
        {
            get
            {
                return this._leagueLose;
            }
            set
            {
                this._leagueLose = value;
            }
        }

        [ProtoMember(3, IsRequired = true, Name = @"leagueTie", DataFormat = DataFormat.TwosComplement)]
        public int leagueTie
        {
            get
            {
                return this._leagueTie;
            }
            set
            {
                this._leagueTie = value;
            }
        }

        [ProtoMember(4, IsRequired = true, Name = @"isLeader", DataFormat = DataFormat.Default)]
        public bool isLeader
        {
            get
            {
                return this._isLeader;
            }
            set
            {
                this._isLeader = value;
            }
        }

        /// <summary>
        /// This is a TwosComplement varint without zigzag, so a negative id costs ten bytes on the
        /// wire, while small positive ids take one or two.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"leaguePartnerId", DataFormat = DataFormat.TwosComplement)]
        public long leaguePartnerId
        {
            get
            {
                return this._leaguePartnerId;
            }
            set
            {
                this._leaguePartnerId = value;
            }
        }

        /// <summary>
        /// _leagueName has no initializer, so an instance built in code and never assigned keeps
        /// null here.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"leagueName", DataFormat = DataFormat.Default)]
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
    }
}
