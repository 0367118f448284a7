/*
 * Protobuf-net message carrying a list of Equipment records as repeated field 1, each one encoded
 * as a nested message.
 */
namespace Packet
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;

    [Serializable, ProtoContract(Name="EquipmentInitPacket")]
    public class EquipmentInitPacket : IExtensible
    {
        private IExtension extensionObject;
        /// <summary>
        /// Readonly and preinitialised, so equipments is never null and a message without tag 1
        /// gives an empty list.
        /// </summary>
        private readonly List<Packet.Equipment> _equipments = new List<Packet.Equipment>();

        public EquipmentInitPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, Name="equipments", DataFormat=DataFormat.Default)]
        public List<Packet.Equipment> equipments =>
            this._equipments;
    }
}
