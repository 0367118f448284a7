/*
 * Declares an empty LeagueBattleJoinBattlePacket and a LeagueBattleJoinBattlePacketRes whose only
 * field is a required error code, both serialized by protobuf-net.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;

namespace Packet
{
#region Messages
    /// <summary>
    /// Has no fields, so only unknown fields held by the extension object would give it a non-empty
    /// encoding.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleJoinBattlePacket")]
    public class LeagueBattleJoinBattlePacket : global::ProtoBuf.IExtensible
    {
        public LeagueBattleJoinBattlePacket() {}
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleJoinBattlePacketRes")]
    public class LeagueBattleJoinBattlePacketRes : global::ProtoBuf.IExtensible
    {
        public LeagueBattleJoinBattlePacketRes() {}
        
        private int _errorCode;
        /// <summary>
        /// Required, so field 1 is always written, even at 0. As a TwosComplement varint, a
        /// negative code takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
#endregion
}
