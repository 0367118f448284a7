/*
 * Protobuf-net reply with the same nine required fields and tags as
 * LeagueBattleGetBattleOpenStateByLeaguePacketRes: error code, four times, join flag, money, state
 * and league data. Its LeagueTimeState is nested here, so it is a distinct type from the other
 * class's enum even though the members are identical. Moving a value between the two enums needs a
 * cast through int.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Packet
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGetBattleOpenStatePacketRes")]
    public class LeagueBattleGetBattleOpenStatePacketRes : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGetBattleOpenStatePacketRes() {}
        
        private int _errorCode;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        /// <summary>
        /// joinTime, pairTime, openTime and endTime are independent longs, and the contract
        /// enforces no ordering between them.
        /// </summary>
        private long _joinTime;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"joinTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long joinTime
        {
            get { return _joinTime; }
            set { _joinTime = value; }
        }
        private long _pairTime;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"pairTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long pairTime
        {
            get { return _pairTime; }
            set { _pairTime = value; }
        }
        private long _openTime;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"openTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long openTime
        {
            get { return _openTime; }
            set { _openTime = value; }
        }
        private long _endTime;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long endTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }
        /// <summary>
        /// Required bool, sent as varint 0 or 1, so false is written rather than omitted.
        /// </summary>
        private bool _isJoin;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"isJoin", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool isJoin
        {
            get { return _isJoin; }
            set { _isJoin = value; }
        }
        private int _leagueMoney;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"leagueMoney", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int leagueMoney
        {
            get { return _leagueMoney; }
            set { _leagueMoney = value; }
        }
        /// <summary>
        /// Defaults to Pair (0) on a new instance, and the enum's integer value is what goes on the
        /// wire.
        /// </summary>
        private LeagueBattleGetBattleOpenStatePacketRes.LeagueTimeState _state;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public LeagueBattleGetBattleOpenStatePacketRes.LeagueTimeState state
        {
            get { return _state; }
            set { _state = value; }
        }
        /// <summary>
        /// Uses the same LeagueBattleLeagueData type as the other open-state reply, so a change to
        /// that message affects both replies.
        /// </summary>
        private LeagueBattleLeagueData _leagueData;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"leagueData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public LeagueBattleLeagueData leagueData
        {
            get { return _leagueData; }
            set { _leagueData = value; }
        }

        /// <summary>
        /// Keeps unknown fields across round trips, created only when asked for.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// Only the Value numbers travel on the wire, so a member can be renamed freely but its
        /// number must match the one the sender uses.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"LeagueTimeState")]
        public enum LeagueTimeState
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"Pair", Value=0)]
            Pair = 0,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Fight", Value=1)]
            Fight = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Over", Value=2)]
            Over = 2,
            
            /// <summary>
            /// Join is 3, the last of four values that start at 0; a value outside 0 to 3 has no
            /// named member here.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"Join", Value=3)]
            Join = 3
        }
    }
}
