/*
 * Defines a protobuf-net message of three required ints: an error code, wpAmount and shopCoinLast.
 * Unlike BuyLpPacketRes and BuyMoneyPacketRes, the amount at tag 2 is a plain int rather than a
 * nested ItemAmount, and there is no tag 4.
 */
namespace Packet
{
    using System;

    [ProtoBuf.ProtoContract(Name="BuyWpPacketRes")]
    [Serializable]
    public class BuyWpPacketRes : ProtoBuf.IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// Plain int; because the member is required, a value of 0 is still written.
        /// </summary>
        private int _wpAmount;
        private int _shopCoinLast;
        private ProtoBuf.IExtension extensionObject;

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

        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="wpAmount", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int wpAmount
        {
            get
            {
                return this._wpAmount;
            }
            set
            {
                this._wpAmount = value;
            }
        }

        /// <summary>
        /// Uses the same tag number, 3, as shopCoinLast in the other buy responses.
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

        /// <summary>
        /// Unknown tags are kept here in a store created lazily.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
