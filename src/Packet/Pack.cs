/*
 * Describes one bag slot by slot id, item id and amount, and answers item-specific questions using
 * the static ItemData record, which detail looks up by itemId and caches until itemId changes.
 */
using ProtoBuf;
using System;
using System.Linq;
using Newtonsoft.Json;
using static Constants;

namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Pack")]
    public class Pack : global::ProtoBuf.IExtensible
    {
        private int _id;
        private long _itemId;
        private int _amount;

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        private ItemData _detail;
        [JsonIgnore]
        public ItemData detail
        {
            get
            {
                if (_detail == null || _detail.id != itemId)
                {
                    ItemData[] itemDataArray = TeldatiaModuleManager.dataModule.LoadSourceData<ItemData>();
                    _detail =  itemDataArray.FirstOrDefault(x => x.id == itemId);
                }
                return _detail;
            }
        }

        /// <summary>
        /// Copies only the three protobuf fields; the copy resolves its own detail on first use.
        /// </summary>
        public Pack CopyNewPack()
        {
            Pack newPack = new Pack()
            {
                id = this.id,
                itemId = this.itemId,
                amount = this.amount
            };
            return newPack;
        }

		/// <summary>
		/// True by default; false for VIP_SHOP, FRIEND_WITHING_PACK and FARM_PRODUCT, and for
		/// CONSUME items other than TRIAL_COIN. Every check reads detail, so the pack's itemId
		/// needs a matching ItemData record.
		/// </summary>
		public bool CanDoubleCheck()
		{
			if( detail.type == PackType.CONSUME)
			{
				if( detail.id != ItemId.TRIAL_COIN)
				{
					return false;
				}
			}
			
			if(detail.type == PackType.VIP_SHOP)
			{
				return false;
			}

			if(detail.type == PackType.FRIEND_WITHING_PACK)
			{
				return false;
			}

			if(detail.type == PackType.FARM_PRODUCT)
			{
				return false;
			}

			return true;
		}

        /// <summary>
        /// Only RECHARGE_DOUBLE_GIFT items can be used. A non-zero value2 names another item, and
        /// use then requires the bag entry found for that item to hold more than zero; value2 of 0
        /// adds no requirement.
        /// </summary>
        public bool CanUse()
        {
            if(detail.type == PackType.RECHARGE_DOUBLE_GIFT)
            {
                if(detail.value2 != 0)
                {
                    Pack p = TeldatiaModuleManager.dataModule.bagService.FindByItemId(detail.value2);
                    return p.amount > 0 ? true : false;
                }
                return true;
            }
            return false;
        }

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"itemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long itemId
		{
			get { return _itemId; }
			set { _itemId = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int amount
		{
			get { return _amount; }
			set { _amount = value; }
		}
	}
}
