/*
 * Defines a protobuf-net message with the same tag layout as BuyLpPacketRes: an error code at 1,
 * an embedded ItemAmount at 2, and two ints at 3 and 4. Tags 1, 3 and 4 match in both classes, but
 * field 2 has a different property name, moneyAmount, so code cannot reach it through the same
 * property.
 */
namespace Packet
{
    using System;

    [ProtoBuf.ProtoContract(Name="BuyMoneyPacketRes")]
    [Serializable]
    public class BuyMoneyPacketRes : ProtoBuf.IExtensible
    {
        /// <summary>
        /// On a freshly constructed instance errorCode, shopCoinLast and buyMoneyTime are 0 and
        /// moneyAmount is null.
        /// </summary>
        private int _errorCode;
        private ItemAmount _moneyAmount;
        private int _shopCoinLast;
        private int _buyMoneyTime;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Always emitted; this class does not interpret the value, so success and failure are told
        /// apart only by the caller.
        /// </summary>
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
        /// Serialized as a nested length-delimited message using ItemAmount's contract.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="moneyAmount", DataFormat=ProtoBuf.DataFormat.Default)]
        public ItemAmount moneyAmount
        {
            get
            {
                return this._moneyAmount;
            }
            set
            {
                this._moneyAmount = value;
            }
        }

        [ProtoBuf.ProtoMember(3, IsRequired=true, Name="shopCoinLast", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int shopCoinLast
        {
            get
            {
                return this._shopCoinLast;
            }
            set
            {
                this._shopCoinLast = value;
            }
        }

        /// <summary>
        /// Required varint at tag 4, so a value of 0 is still written.
        /// </summary>
        [ProtoBuf.ProtoMember(4, IsRequired=true, Name="buyMoneyTime", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int buyMoneyTime
        {
            get
            {
                return this._buyMoneyTime;
            }
            set
            {
                this._buyMoneyTime = value;
            }
        }

        /// <summary>
        /// Extension store for unrecognised tags, created on demand.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
