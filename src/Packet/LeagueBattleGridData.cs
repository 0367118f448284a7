/*
 * Declares LeagueBattleGridData, a protobuf-net message for one grid entry. It holds an optional
 * mission id, four required ints (teamNumbers, type, state, gridIndex), a repeated list of partner
 * ids and three optional numeric values. Required fields are always written. Optional ones are
 * dropped when they equal their DefaultValue, and readers then keep the matching initializer.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Packet
{
#region Messages
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGridData")]
    public class LeagueBattleGridData : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGridData() {}
        
        private long _missionId = default(long);
        /// <summary>
        /// Field 1 is optional even though it comes first. A missionId of 0 is never written, and a
        /// missing one decodes as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"missionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long missionId
        {
            get { return _missionId; }
            set { _missionId = value; }
        }
        private int _teamNumbers;
        /// <summary>
        /// Fields 2 to 5 are all required, so each is written even at 0. TwosComplement makes a
        /// negative value cost ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"teamNumbers", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int teamNumbers
        {
            get { return _teamNumbers; }
            set { _teamNumbers = value; }
        }
        private int _type;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        private int _state;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }
        private int _gridIndex;
        /// <summary>
        /// A plain int grid index. LeagueBattleGridTeam and LeagueBattleGridLeague also carry grid
        /// indexes as ints.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"gridIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int gridIndex
        {
            get { return _gridIndex; }
            set { _gridIndex = value; }
        }
        private readonly global::System.Collections.Generic.List<long> _myPartnerIds = new global::System.Collections.Generic.List<long>();
        /// <summary>
        /// Repeated longs without packing, so each id is written with its own field header. An
        /// empty list writes nothing, and decoding appends to the existing list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, Name=@"myPartnerIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> myPartnerIds
        {
            get { return _myPartnerIds; }
        }
      
        private long _coolTime = default(long);
        /// <summary>
        /// coolTime and fightingEndTime are optional longs written only when they are not 0, so 0
        /// also stands for absent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"coolTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long coolTime
        {
            get { return _coolTime; }
            set { _coolTime = value; }
        }
        private long _fightingEndTime = default(long);
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"fightingEndTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long fightingEndTime
        {
            get { return _fightingEndTime; }
            set { _fightingEndTime = value; }
        }
        private int _powerPlusPercent = default(int);
        /// <summary>
        /// Written only when it is not 0. A value of 0 decodes the same whether it was sent or not.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"powerPlusPercent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int powerPlusPercent
        {
            get { return _powerPlusPercent; }
            set { _powerPlusPercent = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
#endregion
}
