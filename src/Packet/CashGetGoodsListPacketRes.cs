/*
 * Defines a protobuf-net message with a required error code at tag 1 and two repeated fields:
 * CashGoods entries at tag 2 and CashGoodsActivity entries at tag 3. The two lists are
 * independent, and nothing here links an entry of one list to an entry of the other.
 */
namespace Packet
{
    using System;
    using System.Collections.Generic;

    [ProtoBuf.ProtoContract(Name="CashGetGoodsListPacketRes")]
    [Serializable]
    public class CashGetGoodsListPacketRes : ProtoBuf.IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// Both lists are readonly and created empty, so their getters never return null, and an
        /// incoming message with no entries leaves them empty.
        /// </summary>
        private readonly List<CashGoods> _cashGoods = new List<CashGoods>();
        private readonly List<CashGoodsActivity> _cashGoodsActivity = new List<CashGoodsActivity>();
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Each CashGoods is written as its own length-prefixed tag 2 entry, in list order.
        /// </summary>
        [ProtoBuf.ProtoMember(2, Name="cashGoods", DataFormat=ProtoBuf.DataFormat.Default)]
        public List<CashGoods> cashGoods
        {
            get
            {
                return this._cashGoods;
            }
        }

        [ProtoBuf.ProtoMember(3, Name="cashGoodsActivity", DataFormat=ProtoBuf.DataFormat.Default)]
        public List<CashGoodsActivity> cashGoodsActivity
        {
            get
            {
                return this._cashGoodsActivity;
            }
        }

        [ProtoBuf.ProtoMember(1, IsRequired=true, Name="errorCode", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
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
        /// Lazily created store for unknown tags.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
