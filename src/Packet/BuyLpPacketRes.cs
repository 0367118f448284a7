/*
 * Defines a protobuf-net message with an error code, a nested ItemAmount and two int counters,
 * numbered by tags 1 to 4. protobuf-net writes and reads fields by those tag numbers, so whatever
 * decodes it must use the same numbering, while renaming a property leaves the bytes unchanged.
 * The same shape, with field 2 named moneyAmount, appears in BuyMoneyPacketRes.
 */
namespace Packet
{
    using System;

    [ProtoBuf.ProtoContract(Name="BuyLpPacketRes")]
    [Serializable]
    public class BuyLpPacketRes : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Backing fields for the tagged properties: the ints start at 0 and the ItemAmount
        /// reference at null until set or deserialized.
        /// </summary>
        private int _errorCode;
        private ItemAmount _loudSpeakerAmount;
        private int _shopCoinLast;
        private int _buyMoneyTime;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// IsRequired makes protobuf-net write this tag even when the value is 0, so a zero error
        /// code is still present on the wire.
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
        /// Encoded as a length-prefixed embedded message using ItemAmount's own contract.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="loudSpeakerAmount", DataFormat=ProtoBuf.DataFormat.Default)]
        public ItemAmount loudSpeakerAmount
        {
            get
            {
                return this._loudSpeakerAmount;
            }
            set
            {
                this._loudSpeakerAmount = value;
            }
        }

        /// <summary>
        /// TwosComplement stores the int as a plain varint: small non-negative values take one or
        /// two bytes, while any negative value takes ten.
        /// </summary>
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
        /// Gives protobuf-net a place to keep fields whose tags this class does not declare, so
        /// they survive a read followed by a write; the store is created lazily, only when
        /// createIfMissing is true.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
