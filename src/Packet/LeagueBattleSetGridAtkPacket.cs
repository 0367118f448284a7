/*
 * A protobuf-net request naming a grid index, a repeated list of partner ids, an optional team id,
 * an optional result flag and a required action. The action travels as a plain int, and the nested
 * Action enum supplies its named values. Code therefore compares with a cast such as
 * (int)Action.WILL_ATK, which equals 1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name = @"LeagueBattleSetGridAtkPacket")]
    public class LeagueBattleSetGridAtkPacket : IExtensible
    {
        private int _gridIndex;
        private long _teamId;
        private bool _result;
        private int _action;
        private IExtension extensionObject;
        /// <summary>
        /// This list is never null and has only a getter. Ids under tag 2 are unpacked varints with
        /// one tag per id, and a read appends them to this list.
        /// </summary>
        private readonly List<long> _partnerId = new List<long>();

        public LeagueBattleSetGridAtkPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true, Name = @"gridIndex", DataFormat = DataFormat.TwosComplement)]
        public int gridIndex
        {
            get
            {
                return this._gridIndex;
            }
            set
            {
                this._gridIndex = value;
            }
        }

        [ProtoMember(2, Name = @"partnerId", DataFormat = DataFormat.TwosComplement)]
        public List<long> partnerId
        {
            get
            {
                return this._partnerId;
            }
        }

        /// <summary>
        /// A teamId of 0L equals the default, so it is omitted on write and reads back as 0 when
        /// field 3 is missing.
        /// </summary>
        [DefaultValue(0L)]
        [ProtoMember(3, IsRequired = false, Name = @"teamId", DataFormat = DataFormat.TwosComplement)]
        public long teamId
        {
            get
            {
                return this._teamId;
            }
            set
            {
                this._teamId = value;
            }
        }

        /// <summary>
        /// false is the default and is not sent, so a reader cannot tell an explicit false from a
        /// missing result.
        /// </summary>
        [DefaultValue(false)]
        [ProtoMember(4, IsRequired = false, Name = @"result", DataFormat = DataFormat.Default)]
        public bool result
        {
            get
            {
                return this._result;
            }
            set
            {
                this._result = value;
            }
        }

        /// <summary>
        /// The action is required, so ATK (0) is still written, unlike teamId and result, which
        /// disappear at their defaults.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"action", DataFormat = DataFormat.TwosComplement)]
        public int action
        {
            get
            {
                return this._action;
            }
            set
            {
                this._action = value;
            }
        }

        /// <summary>
        /// The int action field: an attack on the grid, or the lock taken before it.
        /// </summary>
        [ProtoBuf.ProtoContract(Name = @"Action")]
        public enum Action
        {
            [ProtoBuf.ProtoEnum(Name = @"ATK", Value = 0)]
            ATK = 0,
            [ProtoBuf.ProtoEnum(Name = @"WILL_ATK", Value = 1)]
            WILL_ATK = 1
        }
    }
}
