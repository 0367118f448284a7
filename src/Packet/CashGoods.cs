/*
 * Defines a protobuf-net message describing one goods entry with thirteen tagged members: six
 * ints, one double, four strings and two lists of ItemAmount. It is the element type of
 * CashGetGoodsListPacketRes.cashGoods. Properties are declared in a different order from their
 * tags, and only the tag numbers decide the wire layout. The two lists have no setters and are
 * filled in place when a message is read.
 */
namespace Packet
{
    using System;
    using System.Collections.Generic;

    [ProtoBuf.ProtoContract(Name="CashGoods")]
    [Serializable]
    public class CashGoods : ProtoBuf.IExtensible
    {
        private int _goodId;
        private int _anotherValue;
        private int _tag;
        /// <summary>
        /// The only floating-point member of the class.
        /// </summary>
        private double _sellPrice;
        /// <summary>
        /// Both lists are readonly and created empty, so getItems and bounusGet are never null, and
        /// a message without tag 5 or tag 6 leaves them empty.
        /// </summary>
        private readonly List<ItemAmount> _getItems = new List<ItemAmount>();
        private readonly List<ItemAmount> _bounusGet = new List<ItemAmount>();
        private string _sellText;
        private string _productId;
        private int _type;
        private string _iconSprite;
        /// <summary>
        /// Only tag 11 identifies this value on the wire, so renaming the property or its Name does
        /// not change how it is encoded.
        /// </summary>
        private string _SellTitle;
        private int _rareTop;
        private int _rareBottom;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Tags 12 and 13 are declared first in the class, but protobuf-net still writes them last,
        /// after tag 11.
        /// </summary>
        [ProtoBuf.ProtoMember(13, IsRequired=true, Name="rareBottom", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int rareBottom
        {
            get
            {
                return this._rareBottom;
            }
            set
            {
                this._rareBottom = value;
            }
        }

        [ProtoBuf.ProtoMember(12, IsRequired=true, Name="rareTop", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int rareTop
        {
            get
            {
                return this._rareTop;
            }
            set
            {
                this._rareTop = value;
            }
        }

        /// <summary>
        /// Repeated ItemAmount entries at tag 6, each written as its own length-prefixed message;
        /// an empty list writes nothing for this tag.
        /// </summary>
        [ProtoBuf.ProtoMember(6, Name="bounusGet", DataFormat=ProtoBuf.DataFormat.Default)]
        public List<ItemAmount> bounusGet
        {
            get
            {
                return this._bounusGet;
            }
        }

        /// <summary>
        /// Required at tag 4, so a price of 0 is still written.
        /// </summary>
        [ProtoBuf.ProtoMember(4, IsRequired=true, Name="sellPrice", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public double sellPrice
        {
            get
            {
                return this._sellPrice;
            }
            set
            {
                this._sellPrice = value;
            }
        }

        /// <summary>
        /// Required string; the class does not check its contents.
        /// </summary>
        [ProtoBuf.ProtoMember(7, IsRequired=true, Name="sellText", DataFormat=ProtoBuf.DataFormat.Default)]
        public string sellText
        {
            get
            {
                return this._sellText;
            }
            set
            {
                this._sellText = value;
            }
        }

        [ProtoBuf.ProtoMember(10, IsRequired=true, Name="iconSprite", DataFormat=ProtoBuf.DataFormat.Default)]
        public string iconSprite
        {
            get
            {
                return this._iconSprite;
            }
            set
            {
                this._iconSprite = value;
            }
        }

        [ProtoBuf.ProtoMember(9, IsRequired=true, Name="type", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        /// <summary>
        /// Tag 5 is the other ItemAmount list, kept separate from bounusGet at tag 6, so items in
        /// one never move to the other in a round trip.
        /// </summary>
        [ProtoBuf.ProtoMember(5, Name="getItems", DataFormat=ProtoBuf.DataFormat.Default)]
        public List<ItemAmount> getItems
        {
            get
            {
                return this._getItems;
            }
        }

        /// <summary>
        /// A property named tag holding field number 3; its value has nothing to do with protobuf
        /// tag numbers.
        /// </summary>
        [ProtoBuf.ProtoMember(3, IsRequired=true, Name="tag", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int tag
        {
            get
            {
                return this._tag;
            }
            set
            {
                this._tag = value;
            }
        }

        [ProtoBuf.ProtoMember(1, IsRequired=true, Name="goodId", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int goodId
        {
            get
            {
                return this._goodId;
            }
            set
            {
                this._goodId = value;
            }
        }

        /// <summary>
        /// Tag 2, a required int on which the class puts no range.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="anotherValue", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int anotherValue
        {
            get
            {
                return this._anotherValue;
            }
            set
            {
                this._anotherValue = value;
            }
        }

        [ProtoBuf.ProtoMember(11, IsRequired=true, Name="SellTitle", DataFormat=ProtoBuf.DataFormat.Default)]
        public string SellTitle
        {
            get
            {
                return this._SellTitle;
            }
            set
            {
                this._SellTitle = value;
            }
        }

        /// <summary>
        /// Required string at tag 8, carried unchanged.
        /// </summary>
        [ProtoBuf.ProtoMember(8, IsRequired=true, Name="productId", DataFormat=ProtoBuf.DataFormat.Default)]
        public string productId
        {
            get
            {
                return this._productId;
            }
            set
            {
                this._productId = value;
            }
        }

        /// <summary>
        /// Lazily created store for tags beyond the thirteen declared.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
