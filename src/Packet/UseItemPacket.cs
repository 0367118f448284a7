/*
 * Requests item use with a required Pack sub-message at tag 1 and an optional int index at tag 2.
 */
namespace Packet {
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoContract(Name="UseItemPacket")]
    public class UseItemPacket : IExtensible
    {
        private Pack _item;
        private int _index;
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired=true, Name="item", DataFormat=DataFormat.Default)]
        public Pack item
        {
            get
            {
                return this._item;
            }
            set
            {
                this._item = value;
            }
        }

        /// <summary>
        /// Optional with a default of 0, so an index of 0 is not written, and a reader that finds
        /// no tag 2 sees 0. The receiver cannot tell an explicit 0 from an absent index.
        /// </summary>
        [DefaultValue(0), ProtoMember(2, IsRequired=false, Name="index", DataFormat=DataFormat.TwosComplement)]
        public int index
        {
            get
            {
                return this._index;
            }
            set
            {
                this._index = value;
            }
        }
    }
}
