/*
 * Carries a request to decompose equipment, given as a list of int ids, and its reply as an error
 * code plus an Acquisition, both as protobuf-net messages. The request list is getter-only, so
 * callers add ids to the instance the packet creates, and the serializer appends decoded ids to it
 * in the same way.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Packet
{
    [ProtoContract(Name = @"DecomposeEquipmentPacket")]
    [global::System.Serializable]
    public class DecomposeEquipmentPacket : IExtensible
    {
        private IExtension extensionObject;
        /// <summary>
        /// Ids are written as repeated unpacked varints under tag 1. An empty list sends no tag at
        /// all, and duplicate ids are kept as given.
        /// </summary>
        private readonly List<int> _equipmentSid = new List<int>();

        public DecomposeEquipmentPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject,
                createIfMissing);
        }

        [ProtoMember(1, Name = @"equipmentSid",
            DataFormat = DataFormat.TwosComplement)]
        public List<int> equipmentSid
        {
            get
            {
                return this._equipmentSid;
            }
        }
    }

    [ProtoContract(Name = @"DecomposeEquipmentPacketRes")]
    [global::System.Serializable]
    public class DecomposeEquipmentPacketRes : IExtensible
    {
        private int _errorCode;
        private Acquisition _items;
        private IExtension extensionObject;

        public DecomposeEquipmentPacketRes()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject,
                createIfMissing);
        }

        [ProtoMember(1,
            IsRequired = true,
            Name = @"errorCode",
            DataFormat = DataFormat.TwosComplement)]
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

        /// <summary>
        /// Nested Acquisition written length-prefixed at tag 2.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"items", DataFormat = DataFormat.Default)]
        public Acquisition items
        {
            get
            {
                return this._items;
            }
            set
            {
                this._items = value;
            }
        }
    }
}
