/*
 * Defines a one-field protobuf-net message carrying a 64-bit Id at tag 1.
 */
namespace Packet
{
    using System;

    [ProtoBuf.ProtoContract(Name="BuyMoneyPacket")]
    [Serializable]
    public class BuyMoneyPacket : ProtoBuf.IExtensible
    {
        private long _Id;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Written as a varint on every serialization because IsRequired is set; a negative long
        /// takes ten bytes.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired=true, Name="Id", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public long Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                this._Id = value;
            }
        }

        /// <summary>
        /// Lazily holds unknown tags from incoming data so they are not lost when the object is
        /// serialized again.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
