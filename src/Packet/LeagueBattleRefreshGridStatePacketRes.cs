/*
 * A protobuf-net reply that pairs an error code with one grid entry and a list of team entries.
 * errorCode and gridData are required. teamData is a repeated field in which each
 * LeagueBattleTeamData is written under tag 3 with its own length prefix.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name = @"LeagueBattleRefreshGridStatePacketRes")]
    public class LeagueBattleRefreshGridStatePacketRes : IExtensible
    {
        private int _errorCode;
        private LeagueBattleGridData _gridData;
        private IExtension extensionObject;
        /// <summary>
        /// This list is readonly and created with the object, so teamData is never null.
        /// Deserialization appends to this list rather than replacing it, so reading a second reply
        /// into the same instance would mix the teams of both replies.
        /// </summary>
        private readonly List<LeagueBattleTeamData> _teamData = new List<LeagueBattleTeamData>();

        public LeagueBattleRefreshGridStatePacketRes()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = DataFormat.TwosComplement)]
        public int errorCode
        {
            get
            {
                return this._errorCode;
            }
            set
            {
                this._errorCode = value;
            }
        }

        [ProtoMember(2, IsRequired = true, Name = @"gridData", DataFormat = DataFormat.Default)]
        public LeagueBattleGridData gridData
        {
            get
            {
                return this._gridData;
            }
            set
            {
                this._gridData = value;
            }
        }

        /// <summary>
        /// The property has only a getter, so callers add or clear items; they cannot assign a new
        /// list.
        /// </summary>
        [ProtoMember(3, Name = @"teamData", DataFormat = DataFormat.Default)]
        public List<LeagueBattleTeamData> teamData
        {
            get
            {
                return this._teamData;
            }
        }
    }
}
