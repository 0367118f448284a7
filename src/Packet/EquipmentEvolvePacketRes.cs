/*
 * Protobuf-net reply carrying a single required errorCode at tag 1, plus the extension holder for
 * unrecognised fields.
 */
namespace Packet
{
    using ProtoBuf;
    using System;

    [ProtoContract(Name="EquipmentEvolvePacketRes"), Serializable]
    public class EquipmentEvolvePacketRes : IExtensible
    {
        private int _errorCode;
        private IExtension extensionObject;

        public EquipmentEvolvePacketRes()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Written on every send, zero included; TwosComplement means a negative code takes ten
        /// bytes as a plain varint.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="errorCode", DataFormat=DataFormat.TwosComplement)]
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
    }
}
