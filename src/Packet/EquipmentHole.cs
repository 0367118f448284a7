/*
 * Protobuf-net record of one gem hole, with holeIndex at tag 1 and gemAbilityId at tag 2, both
 * required. Equipment.holes holds a list of these records.
 */
namespace Packet
{
    using ProtoBuf;
    using System;

    [ProtoContract(Name="EquipmentHole"), Serializable]
    public class EquipmentHole : IExtensible
    {
        private int _holeIndex;
        private long _gemAbilityId;
        private IExtension extensionObject;

        public EquipmentHole()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired=true, Name="holeIndex", DataFormat=DataFormat.TwosComplement)]
        public int holeIndex
        {
            get
            {
                return this._holeIndex;
            }
            set
            {
                this._holeIndex = value;
            }
        }

        /// <summary>
        /// A long at tag 2, written as a plain varint, so 64-bit values travel unchanged; being
        /// required, a zero id is still sent.
        /// </summary>
        [ProtoMember(2, IsRequired=true, Name="gemAbilityId", DataFormat=DataFormat.TwosComplement)]
        public long gemAbilityId
        {
            get
            {
                return this._gemAbilityId;
            }
            set
            {
                this._gemAbilityId = value;
            }
        }
    }
}
