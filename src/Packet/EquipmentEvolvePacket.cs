/*
 * Protobuf-net request that names one equipment by an int sid at required tag 1, with an extension
 * holder for fields outside the contract.
 */
namespace Packet
{
    using ProtoBuf;
    using System;

    [ProtoContract(Name="EquipmentEvolvePacket"), Serializable]
    public class EquipmentEvolvePacket : IExtensible
    {
        private int _equipmentSid;
        private IExtension extensionObject;

        public EquipmentEvolvePacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Required, so it is written even when zero; the peer must read tag 1 as a plain varint
        /// int, not a zigzag one.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="equipmentSid", DataFormat=DataFormat.TwosComplement)]
        public int equipmentSid
        {
            get
            {
                return this._equipmentSid;
            }
            set
            {
                this._equipmentSid = value;
            }
        }
    }
}
