/*
 * Declares LeagueBattleGridUpdatePacketBc, a protobuf-net message with a required actionIndex and
 * two repeated lists, one of LeagueBattleGridAction entries and one of LeagueBattleGridLeague
 * entries. Its actionIndex and leagueInfo use the same types as the same-named fields in
 * LeagueBattleGridInitPacketRes.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

namespace Packet
{
#region Messages
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGridUpdatePacketBc")]
    public class LeagueBattleGridUpdatePacketBc : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGridUpdatePacketBc() {}
        
        private int _actionIndex;
        /// <summary>
        /// Required, so field 1 is written even when it is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"actionIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int actionIndex
        {
            get { return _actionIndex; }
            set { _actionIndex = value; }
        }
        private readonly global::System.Collections.Generic.List<LeagueBattleGridAction> _action = new global::System.Collections.Generic.List<LeagueBattleGridAction>();
        /// <summary>
        /// Each action embeds a full LeagueBattleGridInfo, so one message can carry several whole
        /// cells. The list is appended to on decode.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name=@"action", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LeagueBattleGridAction> action
        {
            get { return _action; }
        }
      
        private readonly global::System.Collections.Generic.List<LeagueBattleGridLeague> _leagueInfo = new global::System.Collections.Generic.List<LeagueBattleGridLeague>();
        /// <summary>
        /// Independent of the action list. An empty list writes nothing and decodes as an empty
        /// list, not null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"leagueInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LeagueBattleGridLeague> leagueInfo
        {
            get { return _leagueInfo; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
#endregion
}
