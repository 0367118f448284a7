/*
 * Declares LeagueBattleGridInfo, a protobuf-net message for one grid cell. It holds a required
 * gridId and occupyLeagueSid, an optional attack count, flag index and cooldown, and a repeated
 * list of LeagueBattleGridTeam entries. It is nested inside LeagueBattleGridAction and listed in
 * LeagueBattleGridInitPacketRes, so changing it changes both messages.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Packet
{
#region Messages
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGridInfo")]
    public class LeagueBattleGridInfo : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGridInfo() {}
        
        private int _gridId;
        /// <summary>
        /// Required, so field 1 is written even when the id is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"gridId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int gridId
        {
            get { return _gridId; }
            set { _gridId = value; }
        }
        private int _gridAtkCount = default(int);
        /// <summary>
        /// gridAtkCount, flagIndex and cooldownTime are optional and written only when they are not
        /// 0. A 0 read back may mean the sender omitted them.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"gridAtkCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int gridAtkCount
        {
            get { return _gridAtkCount; }
            set { _gridAtkCount = value; }
        }
        private int _flagIndex = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"flagIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int flagIndex
        {
            get { return _flagIndex; }
            set { _flagIndex = value; }
        }
        private long _cooldownTime = default(long);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"cooldownTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long cooldownTime
        {
            get { return _cooldownTime; }
            set { _cooldownTime = value; }
        }
        private readonly global::System.Collections.Generic.List<LeagueBattleGridTeam> _gridTeam = new global::System.Collections.Generic.List<LeagueBattleGridTeam>();
        /// <summary>
        /// Never null and appended to while decoding. Each entry is a full LeagueBattleGridTeam
        /// with its own partner id list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, Name=@"gridTeam", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LeagueBattleGridTeam> gridTeam
        {
            get { return _gridTeam; }
        }
      
        private int _occupyLeagueSid;
        /// <summary>
        /// Required, though it is numbered last. protobuf-net matches it by the number 6, not by
        /// its place in the class.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"occupyLeagueSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int occupyLeagueSid
        {
            get { return _occupyLeagueSid; }
            set { _occupyLeagueSid = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
#endregion
}
