/*
 * Declares LeagueBattleGridTeam, a protobuf-net message for one team placed on a grid. It holds
 * four required scalars (gridIndex, playerId, teamId, totalPower) and a repeated list of partner
 * ids. Entries of this type fill the gridTeam list of LeagueBattleGridInfo.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

namespace Packet
{
#region Messages
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGridTeam")]
    public class LeagueBattleGridTeam : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGridTeam() {}
        
        private int _gridIndex;
        /// <summary>
        /// Every scalar in this class is required, so each one is written even when it holds 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"gridIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int gridIndex
        {
            get { return _gridIndex; }
            set { _gridIndex = value; }
        }
        private int _playerId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"playerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerId
        {
            get { return _playerId; }
            set { _playerId = value; }
        }
        private long _teamId;
        /// <summary>
        /// A long, unlike the int playerId, so team ids keep the full 64-bit range.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"teamId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long teamId
        {
            get { return _teamId; }
            set { _teamId = value; }
        }
        private readonly global::System.Collections.Generic.List<long> _usePartnerId = new global::System.Collections.Generic.List<long>();
        /// <summary>
        /// Repeated longs without packing. The list is never null, starts empty, and collects ids
        /// in wire order while decoding.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name=@"usePartnerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> usePartnerId
        {
            get { return _usePartnerId; }
        }
      
        private int _totalPower;
        /// <summary>
        /// Numbered 5, after the list. protobuf-net pairs members by number, so moving the property
        /// within the class changes nothing on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"totalPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int totalPower
        {
            get { return _totalPower; }
            set { _totalPower = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
#endregion
}
