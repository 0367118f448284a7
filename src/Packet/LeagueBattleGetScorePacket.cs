/*
 * Declares a field-less LeagueBattleGetScorePacket and a LeagueBattleGetScorePacketRes that holds
 * three required integers. protobuf-net reads and writes all three through their field numbers.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;

namespace Packet
{
#region Messages
    /// <summary>
    /// Carries no data. Only unknown fields kept in the extension object can make its encoding
    /// non-empty.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGetScorePacket")]
    public class LeagueBattleGetScorePacket : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGetScorePacket() {}
        
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGetScorePacketRes")]
    public class LeagueBattleGetScorePacketRes : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGetScorePacketRes() {}
        
        private int _errorCode;
        /// <summary>
        /// All three fields in this class are required, so each is written even when 0, and every
        /// encoding contains fields 1 to 3.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        private int _leagueScore;
        /// <summary>
        /// leagueScore and score are separate fields 2 and 3. Swapping their numbers would swap the
        /// two values for any peer decoding them.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"leagueScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int leagueScore
        {
            get { return _leagueScore; }
            set { _leagueScore = value; }
        }
        private int _score;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int score
        {
            get { return _score; }
            set { _score = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
#endregion
}
