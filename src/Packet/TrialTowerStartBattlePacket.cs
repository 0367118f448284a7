/*
 * Starts a battle on a tower floor: a required int floorId at tag 1 plus two repeated lists of
 * long IDs at tags 2 and 3. No IsPacked is set, so each element is written unpacked, with its own
 * tag and varint.
 */
namespace Packet {
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoContract(Name="TrialTowerStartBattlePacket")]
    public class TrialTowerStartBattlePacket : IExtensible
    {
        private int _floorId;
        /// <summary>
        /// Both lists are get-only with readonly backing fields, so callers fill them with Add. An
        /// empty list is omitted from the output entirely.
        /// </summary>
        private readonly List<long> _partnerIds = new List<long>();
        private readonly List<long> _bufferIds = new List<long>();
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired=true, Name="floorId", DataFormat=DataFormat.TwosComplement)]
        public int floorId
        {
            get
            {
                return this._floorId;
            }
            set
            {
                this._floorId = value;
            }
        }

        [ProtoMember(2, Name="partnerIds", DataFormat=DataFormat.TwosComplement)]
        public List<long> partnerIds
        {
            get
            {
                return this._partnerIds;
            }
        }

        [ProtoMember(3, Name="bufferIds", DataFormat=DataFormat.TwosComplement)]
        public List<long> bufferIds
        {
            get
            {
                return this._bufferIds;
            }
        }
    }
}
