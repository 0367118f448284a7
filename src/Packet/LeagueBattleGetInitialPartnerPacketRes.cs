/*
 * Declares a protobuf-net message that holds a required error code and a repeated list of
 * LeagueBattlePartnerPower entries. Both members are matched on the wire by field number, and the
 * private extension object keeps unrecognized fields so they survive a read and rewrite.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

namespace Packet
{
#region Messages
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGetInitialPartnerPacketRes")]
    public class LeagueBattleGetInitialPartnerPacketRes : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGetInitialPartnerPacketRes() {}
        
        private int _errorCode;
        /// <summary>
        /// Required, so field 1 is written even when the code is 0. TwosComplement encodes it as a
        /// plain varint, so a negative value takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        /// <summary>
        /// Get-only and created with the object, so it is never null. protobuf-net adds decoded
        /// entries to it, and an empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<LeagueBattlePartnerPower> _partnerPower = new global::System.Collections.Generic.List<LeagueBattlePartnerPower>();
        [global::ProtoBuf.ProtoMember(2, Name=@"partnerPower", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LeagueBattlePartnerPower> partnerPower
        {
            get { return _partnerPower; }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
#endregion
}
