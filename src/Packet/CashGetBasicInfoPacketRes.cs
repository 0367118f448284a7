/*
 * Defines a protobuf-net message combining scalar fields, two banner strings and two repeated
 * fields: a list of strings at tag 2 and a list of CashGoodsOwned at tag 7. Tags run from 1 to 9,
 * but the properties are declared in a different order, which does not affect the bytes. The list
 * properties have no setters: protobuf-net fills the existing lists in place during
 * deserialization, and callers add to them through the list's own methods before serializing.
 */
namespace Packet
{
    using System;
    using System.Collections.Generic;

    [ProtoBuf.ProtoContract(Name="CashGetBasicInfoPacketRes")]
    [Serializable]
    public class CashGetBasicInfoPacketRes : ProtoBuf.IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// Created with the object and never replaced, so the getter always returns a non-null
        /// list, empty when no tag 2 entries were read.
        /// </summary>
        private readonly List<string> _catMessage = new List<string>();
        private int _vipLevel;
        private int _nowPurchaseMoney;
        /// <summary>
        /// Same pattern as _catMessage: readonly and initialised empty, so a message with no tag 7
        /// entries yields an empty list rather than null.
        /// </summary>
        private readonly List<CashGoodsOwned> _goodsOwned = new List<CashGoodsOwned>();
        private int _firstTimeTopUpState;
        private int _firstTimeBuyState;
        private string _bigBanner;
        private string _smallBanner;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Repeated field: each string is written as its own tag 2 entry in list order, and an
        /// empty list writes nothing. Deserializing into an instance that already holds entries
        /// appends to them rather than clearing them.
        /// </summary>
        [ProtoBuf.ProtoMember(2, Name="catMessage", DataFormat=ProtoBuf.DataFormat.Default)]
        public List<string> catMessage
        {
            get
            {
                return this._catMessage;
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
        /// Tag 6 is declared before tag 5, but the wire order still follows tag numbers.
        /// </summary>
        [ProtoBuf.ProtoMember(6, IsRequired=true, Name="firstTimeBuyState", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int firstTimeBuyState
        {
            get
            {
                return this._firstTimeBuyState;
            }
            set
            {
                this._firstTimeBuyState = value;
            }
        }

        [ProtoBuf.ProtoMember(5, IsRequired=true, Name="firstTimeTopUpState", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int firstTimeTopUpState
        {
            get
            {
                return this._firstTimeTopUpState;
            }
            set
            {
                this._firstTimeTopUpState = value;
            }
        }

        /// <summary>
        /// Each CashGoodsOwned is written as a separate length-prefixed tag 7 entry; an empty list
        /// writes nothing for this tag.
        /// </summary>
        [ProtoBuf.ProtoMember(7, Name="goodsOwned", DataFormat=ProtoBuf.DataFormat.Default)]
        public List<CashGoodsOwned> goodsOwned
        {
            get
            {
                return this._goodsOwned;
            }
        }

        [ProtoBuf.ProtoMember(4, IsRequired=true, Name="nowPurchaseMoney", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int nowPurchaseMoney
        {
            get
            {
                return this._nowPurchaseMoney;
            }
            set
            {
                this._nowPurchaseMoney = value;
            }
        }

        /// <summary>
        /// Required string at tag 8; the banner value is carried as text and not checked here.
        /// </summary>
        [ProtoBuf.ProtoMember(8, IsRequired=true, Name="bigBanner", DataFormat=ProtoBuf.DataFormat.Default)]
        public string bigBanner
        {
            get
            {
                return this._bigBanner;
            }
            set
            {
                this._bigBanner = value;
            }
        }

        [ProtoBuf.ProtoMember(9, IsRequired=true, Name="smallBanner", DataFormat=ProtoBuf.DataFormat.Default)]
        public string smallBanner
        {
            get
            {
                return this._smallBanner;
            }
            set
            {
                this._smallBanner = value;
            }
        }

        /// <summary>
        /// Tag 3 holds vipLevel, the same name and tag that CashBuyPacketRes uses.
        /// </summary>
        [ProtoBuf.ProtoMember(3, IsRequired=true, Name="vipLevel", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int vipLevel
        {
            get
            {
                return this._vipLevel;
            }
            set
            {
                this._vipLevel = value;
            }
        }

        /// <summary>
        /// Holds any tags beyond the nine declared; the store is created only when needed.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
