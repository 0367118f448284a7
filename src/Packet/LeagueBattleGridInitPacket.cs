/*
 * Declares an empty LeagueBattleGridInitPacket and a LeagueBattleGridInitPacketRes that carries a
 * whole grid state in one message. That state is an error code, an action index, and repeated
 * lists of leagues, players and grid cells. LeagueBattleGridUpdatePacketBc and
 * LeagueBattleGridAction carry the same league and cell types, so a change to those types changes
 * every one of these messages.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

namespace Packet
{
#region Messages
    /// <summary>
    /// Has no fields, so it encodes to an empty payload unless the extension object holds unknown
    /// fields.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGridInitPacket")]
    public class LeagueBattleGridInitPacket : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGridInitPacket() {}
        
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGridInitPacketRes")]
    public class LeagueBattleGridInitPacketRes : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGridInitPacketRes() {}
        
        private int _errorCode;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        private int _actionIndex;
        /// <summary>
        /// A required int, written even at 0. LeagueBattleGridUpdatePacketBc has an actionIndex
        /// field of the same name and type.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"actionIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int actionIndex
        {
            get { return _actionIndex; }
            set { _actionIndex = value; }
        }
        private readonly global::System.Collections.Generic.List<LeagueBattleGridLeague> _leagueInfo = new global::System.Collections.Generic.List<LeagueBattleGridLeague>();
        /// <summary>
        /// leagueInfo, leaguePlayer and gridInfo are three independent repeated fields. Nothing in
        /// this class links their entries, so any matching by leagueSid or index is left to the
        /// reading code.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"leagueInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LeagueBattleGridLeague> leagueInfo
        {
            get { return _leagueInfo; }
        }
      
        private readonly global::System.Collections.Generic.List<LeagueBattleGridPlayer> _leaguePlayer = new global::System.Collections.Generic.List<LeagueBattleGridPlayer>();
        [global::ProtoBuf.ProtoMember(4, Name=@"leaguePlayer", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LeagueBattleGridPlayer> leaguePlayer
        {
            get { return _leaguePlayer; }
        }
      
        private readonly global::System.Collections.Generic.List<LeagueBattleGridInfo> _gridInfo = new global::System.Collections.Generic.List<LeagueBattleGridInfo>();
        /// <summary>
        /// Each entry is a full LeagueBattleGridInfo with its nested team list. Decoding appends to
        /// the list rather than replacing it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, Name=@"gridInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LeagueBattleGridInfo> gridInfo
        {
            get { return _gridInfo; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
#endregion
}
