/*
 * Defines a protobuf-net message with a required error code, an optional nested Acquisition, and
 * two required ints, vipLevel and nowPurchaseMoney. getItems is the only optional member: when it
 * is null nothing is written for tag 2, and after reading a message without tag 2 it stays null,
 * so readers must check it before use.
 */
namespace Packet
{
    using System;
    using System.ComponentModel;

    [ProtoBuf.ProtoContract(Name="CashBuyPacketRes")]
    [Serializable]
    public class CashBuyPacketRes : ProtoBuf.IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// Null until set, or until a message containing tag 2 is read.
        /// </summary>
        private Acquisition _getItems;
        private int _vipLevel;
        private int _nowPurchaseMoney;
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

        /// <summary>
        /// DefaultValue(null) together with IsRequired=false tells protobuf-net to skip the field
        /// when it holds null.
        /// </summary>
        [DefaultValue(null), ProtoBuf.ProtoMember(2, IsRequired=false, Name="getItems", DataFormat=ProtoBuf.DataFormat.Default)]
        public Acquisition getItems
        {
            get
            {
                return this._getItems;
            }
            set
            {
                this._getItems = value;
            }
        }

        /// <summary>
        /// Required varint, written even when 0.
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
        /// Holds tags this class does not declare; the store is created only on demand.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
