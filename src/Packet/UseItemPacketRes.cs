/*
 * Carries the item-use reply: a required int result code at tag 1 and a required Acquisition
 * sub-message named items at tag 2.
 */
namespace Packet {
    using ProtoBuf;
    using System;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoContract(Name="UseItemPacketRes")]
    public class UseItemPacketRes : IExtensible
    {
        private int _errorCode;
        private Acquisition _items;
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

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

        /// <summary>
        /// This field is marked required and has no DefaultValue, unlike the optional Acquisition
        /// fields in the talent upgrade replies, and it is encoded as a length-delimited nested
        /// message.
        /// </summary>
        [ProtoMember(2, IsRequired=true, Name="items", DataFormat=DataFormat.Default)]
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
