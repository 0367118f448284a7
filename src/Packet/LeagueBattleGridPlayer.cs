/*
 * Declares LeagueBattleGridPlayer, a protobuf-net message that ties a player id to a leagueSid,
 * with an optional name, break count and current score. leagueSid and playerId are required and
 * always written. The three optional fields are omitted at their defaults and decoded back to
 * those defaults.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.ComponentModel;

namespace Packet
{
#region Messages
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGridPlayer")]
    public class LeagueBattleGridPlayer : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGridPlayer() {}
        
        private int _leagueSid;
        /// <summary>
        /// Same type as leagueSid in LeagueBattleGridLeague. No code in this class links the two.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"leagueSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int leagueSid
        {
            get { return _leagueSid; }
            set { _leagueSid = value; }
        }
        private int _playerId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"playerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerId
        {
            get { return _playerId; }
            set { _playerId = value; }
        }
        private string _playerName = string.Empty;
        /// <summary>
        /// Starts as string.Empty, matching its DefaultValue, so the property is not null after
        /// decoding even when the sender left the name out.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string playerName
        {
            get { return _playerName; }
            set { _playerName = value; }
        }
        private int _breakCount = default(int);
        /// <summary>
        /// breakCount and nowScore are written only when they are not 0, so a reader sees 0 both
        /// for zero and for not sent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"breakCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int breakCount
        {
            get { return _breakCount; }
            set { _breakCount = value; }
        }
        private int _nowScore = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"nowScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int nowScore
        {
            get { return _nowScore; }
            set { _nowScore = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
#endregion
}
