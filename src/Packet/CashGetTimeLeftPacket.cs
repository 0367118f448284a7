/*
 * Defines a protobuf-net message with two required ints, goodId at tag 1 and version at tag 2, the
 * same tags CashBuyPacket uses for those names.
 */
namespace Packet
{
    using System;

    [ProtoBuf.ProtoContract(Name="CashGetTimeLeftPacket")]
    [Serializable]
    public class CashGetTimeLeftPacket : ProtoBuf.IExtensible
    {
        private int _goodId;
        private int _version;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Plain varint int, the same type and tag as goodId in CashGoods.
        /// </summary>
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

        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="version", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int version
        {
            get
            {
                return this._version;
            }
            set
            {
                this._version = value;
            }
        }

        /// <summary>
        /// Unknown tags are kept here in a store created on demand.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
