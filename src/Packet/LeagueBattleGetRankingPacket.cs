/*
 * Declares two protobuf-net messages. LeagueBattleGetRankingPacket has no fields and encodes to an
 * empty payload. LeagueBattleGetRankingPacketRes carries a required error code plus optional
 * ranking data. Every optional member is left off the wire when it equals the value in its
 * DefaultValue attribute, and a reader that finds it missing keeps the field initializer. The
 * initializer and the attribute must therefore stay equal, or an omitted field would read back as
 * a different value.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Packet
{
#region Messages
    /// <summary>
    /// Only the extension object lives here, so a serialized instance is empty unless unknown
    /// fields were kept.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGetRankingPacket")]
    public class LeagueBattleGetRankingPacket : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGetRankingPacket() {}
        
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGetRankingPacketRes")]
    public class LeagueBattleGetRankingPacketRes : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGetRankingPacketRes() {}
        
        private int _errorCode;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        private int _sortNumber = default(int);
        /// <summary>
        /// Field 2 is written only when it is not 0, so a zero sortNumber and a missing one cannot
        /// be told apart after decoding.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"sortNumber", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int sortNumber
        {
            get { return _sortNumber; }
            set { _sortNumber = value; }
        }
        /// <summary>
        /// Readonly and never null. Each decoded LeagueBattleRankData entry is appended, so
        /// decoding into a reused instance adds to the entries already present.
        /// </summary>
        private readonly global::System.Collections.Generic.List<LeagueBattleRankData> _playerResultList = new global::System.Collections.Generic.List<LeagueBattleRankData>();
        [global::ProtoBuf.ProtoMember(3, Name=@"playerResultList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LeagueBattleRankData> playerResultList
        {
            get { return _playerResultList; }
        }
      
        private LeagueBattleLeagueData _myLeagueData = null;
        /// <summary>
        /// With a null default, nothing is written when this is unset, and the property is still
        /// null after decoding, so callers must check it before use. pkLeagueData at field 5
        /// follows the same rule.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"myLeagueData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public LeagueBattleLeagueData myLeagueData
        {
            get { return _myLeagueData; }
            set { _myLeagueData = value; }
        }
        private LeagueBattleLeagueData _pkLeagueData = null;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"pkLeagueData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public LeagueBattleLeagueData pkLeagueData
        {
            get { return _pkLeagueData; }
            set { _pkLeagueData = value; }
        }
        private LeagueBattleGetRankingPacketRes.FinalResult _finalResult = LeagueBattleGetRankingPacketRes.FinalResult.WIN;
        /// <summary>
        /// WIN is both the initializer and the DefaultValue, so a WIN result is never written and a
        /// message without field 6 decodes as WIN.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"finalResult", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(LeagueBattleGetRankingPacketRes.FinalResult.WIN)]
        public LeagueBattleGetRankingPacketRes.FinalResult finalResult
        {
            get { return _finalResult; }
            set { _finalResult = value; }
        }
        private long _fightingDate = default(long);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"fightingDate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long fightingDate
        {
            get { return _fightingDate; }
            set { _fightingDate = value; }
        }
        /// <summary>
        /// ProtoEnum pins the wire numbers to 0, 1 and 2. Changing a Value breaks agreement with
        /// every peer that decodes these numbers.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"FinalResult")]
        public enum FinalResult
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"WIN", Value=0)]
            WIN = 0,
            
            [global::ProtoBuf.ProtoEnum(Name=@"LOSE", Value=1)]
            LOSE = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TIE", Value=2)]
            TIE = 2
        }
        
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
#endregion
}
