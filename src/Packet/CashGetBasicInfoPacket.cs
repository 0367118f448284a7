/*
 * Defines a protobuf-net message with one required int, version, at tag 1.
 */
namespace Packet
{
    using System;

    [ProtoBuf.ProtoContract(Name="CashGetBasicInfoPacket")]
    [Serializable]
    public class CashGetBasicInfoPacket : ProtoBuf.IExtensible
    {
        private int _version;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Same tag and encoding as version in CashGetGoodsListPacket, whereas CashBuyPacket and
        /// CashGetTimeLeftPacket place version at tag 2.
        /// </summary>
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
        /// Lazily created store for undeclared tags.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
