/*
 * Protobuf-net pair of an item id and an amount, with an optional isIdentify flag. The item
 * property resolves the ItemData for itemId from the data module and caches it. It redoes the
 * lookup whenever itemId no longer matches the cached entry's id.
 */
namespace Packet
{
    using Newtonsoft.Json;
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    using System.Linq;

    [ProtoContract(Name="ItemAmount"), Serializable]
    public class ItemAmount : IExtensible
    {
        private ItemData _item;
        private long _itemId;
        private int _amount;
        private bool _isIdentify;
        private IExtension extensionObject;

        public ItemAmount()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired=true, Name="itemId", DataFormat=DataFormat.TwosComplement)]
        public long itemId
        {
            get
            {
                return this._itemId;
            }
            set
            {
                this._itemId = value;
            }
        }

        [ProtoMember(2, IsRequired=true, Name="amount", DataFormat=DataFormat.TwosComplement)]
        public int amount
        {
            get
            {
                return this._amount;
            }
            set
            {
                this._amount = value;
            }
        }

        /// <summary>
        /// Optional with a default of false: protobuf-net omits the field when it is false, and a
        /// message without tag 3 reads back as false.
        /// </summary>
        [DefaultValue(false), ProtoMember(3, IsRequired=false, Name="isIdentify", DataFormat=DataFormat.Default)]
        public bool isIdentify
        {
            get
            {
                return this._isIdentify;
            }
            set
            {
                this._isIdentify = value;
            }
        }

        /// <summary>
        /// After itemId changes, the next read sees that the cached id differs and reloads. If no
        /// entry matches, null is returned and the scan repeats on each read; Json.NET skips this
        /// property.
        /// </summary>
        [JsonIgnore]
        public ItemData item
        {
            get
            {
                if ((this._item == null) || (this._item.id != this.itemId))
                {
                    ItemData[] source = TeldatiaModuleManager.dataModule.LoadSourceData<ItemData>();
                    this._item = source.FirstOrDefault<ItemData>(x => x.id == this.itemId);
                }
                return this._item;
            }
        }
    }
}
