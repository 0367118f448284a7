/*
 * Declares an empty LeagueBattleGetWpPacket and a LeagueBattleGetWpPacketRes that carries two
 * required values, wpAmount and nextRecoverTime, serialized by protobuf-net. Unlike the other
 * classes here that end in Res, it has no errorCode field.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;

namespace Packet
{
#region Messages
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGetWpPacket")]
    public class LeagueBattleGetWpPacket : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGetWpPacket() {}
        
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGetWpPacketRes")]
    public class LeagueBattleGetWpPacketRes : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGetWpPacketRes() {}
        
        private int _wpAmount;
        /// <summary>
        /// Required, so an amount of 0 is still written as field 1.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"wpAmount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int wpAmount
        {
            get { return _wpAmount; }
            set { _wpAmount = value; }
        }
        private long _nextRecoverTime;
        /// <summary>
        /// A 64-bit varint that is always written. This class does not fix its unit, so readers
        /// must follow whatever the sender uses.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"nextRecoverTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long nextRecoverTime
        {
            get { return _nextRecoverTime; }
            set { _nextRecoverTime = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
#endregion
}
