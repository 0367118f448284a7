/*
 * Response that holds an errorCode, a repeated list of StoreGoods, a refresh cost, a refresh count
 * and a 64-bit next refresh time, all read and written by protobuf-net. The four scalars are
 * required, so they are written even when they are zero. The list is optional and writes one entry
 * per element, so an empty list adds nothing to the message. Fields this class does not declare
 * are kept in the extension object.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
namespace Packet
{
    [Serializable, ProtoContract(Name="RefreshGoodsPacketRes")]
    public class RefreshGoodsPacketRes : IExtensible
    {
        private int _errorCode;
        private int _refreshCost;
        private int _refreshCount;
        private long _nextRefreshTime;
        private IExtension extensionObject;
        /// <summary>
        /// Readonly and created up front, so the property never returns null. Decoding adds items
        /// to this same instance, so reading twice into one object appends the second batch to the
        /// first.
        /// </summary>
        private readonly List<StoreGoods> _storeGoodsList = new List<StoreGoods>();
        
        /// <summary>
        /// Declared before tag 1, but protobuf-net orders fields by tag number, so where the member
        /// sits in the class has no effect on the wire.
        /// </summary>
        [ProtoMember(2, DataFormat=DataFormat.Default, Name="storeGoodsList")]
        public List<StoreGoods> storeGoodsList
        {
            get
            {
                return this._storeGoodsList;
            }
        }
        
        [ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="errorCode")]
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
        
        [ProtoMember(3, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="refreshCost")]
        public int refreshCost
        {
            get
            {
                return this._refreshCost;
            }
            set
            {
                this._refreshCost = value;
            }
        }
        
        [ProtoMember(4, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="refreshCount")]
        public int refreshCount
        {
            get
            {
                return this._refreshCount;
            }
            set
            {
                this._refreshCount = value;
            }
        }
        
        [ProtoMember(5, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="nextRefreshTime")]
        public long nextRefreshTime
        {
            get
            {
                return this._nextRefreshTime;
            }
            set
            {
                this._nextRefreshTime = value;
            }
        }
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
