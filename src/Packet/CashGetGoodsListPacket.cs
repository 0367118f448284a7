/*
 * Defines a protobuf-net message with two required ints, version at tag 1 and osType at tag 2. The
 * properties are declared in reverse tag order, yet protobuf-net still writes tag 1 first.
 */
namespace Packet
{
    using System;

    [ProtoBuf.ProtoContract(Name="CashGetGoodsListPacket")]
    [Serializable]
    public class CashGetGoodsListPacket : ProtoBuf.IExtensible
    {
        private int _version;
        private int _osType;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Plain varint; the class places no limits on the values a caller may set.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="osType", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int osType
        {
            get
            {
                return this._osType;
            }
            set
            {
                this._osType = value;
            }
        }

        [ProtoBuf.ProtoMember(1, IsRequired=true, Name="version", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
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
        /// On-demand store for undeclared tags.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
