/*
 * Declares LeagueBattleGridLeague, a protobuf-net message that describes one league on the grid.
 * It holds a required leagueSid, an optional name, score, partner id and presidentSid, and two
 * repeated int lists of grid indexes. It is the element type of the leagueInfo lists in
 * LeagueBattleGridInitPacketRes and LeagueBattleGridUpdatePacketBc.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Packet
{
#region Messages
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGridLeague")]
    public class LeagueBattleGridLeague : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGridLeague() {}
        
        private int _leagueSid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"leagueSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int leagueSid
        {
            get { return _leagueSid; }
            set { _leagueSid = value; }
        }
        private string _leagueName = string.Empty;
        /// <summary>
        /// The initializer and the DefaultValue match, so an unset name is omitted and decodes back
        /// as string.Empty, never null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"leagueName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string leagueName
        {
            get { return _leagueName; }
            set { _leagueName = value; }
        }
        private int _leagueScore = default(int);
        /// <summary>
        /// Optional and omitted at 0, so a league score of 0 and an absent score read the same.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"leagueScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int leagueScore
        {
            get { return _leagueScore; }
            set { _leagueScore = value; }
        }
        private long _showPartnerId = default(long);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"showPartnerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long showPartnerId
        {
            get { return _showPartnerId; }
            set { _showPartnerId = value; }
        }
        private readonly global::System.Collections.Generic.List<int> _startGridIndex = new global::System.Collections.Generic.List<int>();
        /// <summary>
        /// Repeated int fields 5 and 6 are not packed, so each index carries its own header. An
        /// empty list writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, Name=@"startGridIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> startGridIndex
        {
            get { return _startGridIndex; }
        }
      
        private readonly global::System.Collections.Generic.List<int> _flagGridIndex = new global::System.Collections.Generic.List<int>();
        /// <summary>
        /// Only its field number keeps it apart from startGridIndex. Both lists start empty and are
        /// appended to on decode.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, Name=@"flagGridIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> flagGridIndex
        {
            get { return _flagGridIndex; }
        }
      
        private int _presidentSid = default(int);
        /// <summary>
        /// An optional int at field 7, omitted when 0 and decoded back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"presidentSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int presidentSid
        {
            get { return _presidentSid; }
            set { _presidentSid = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
#endregion
}
