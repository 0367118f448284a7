/*
 * Defines a protobuf-net message carrying a single required string, token, at tag 1.
 */
namespace Packet
{
    using System;

    [ProtoBuf.ProtoContract(Name="CashCheckBuyPacket")]
    [Serializable]
    public class CashCheckBuyPacket : ProtoBuf.IExtensible
    {
        private string _token;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Length-prefixed UTF-8 string; the class passes the value through without checking it.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired=true, Name="token", DataFormat=ProtoBuf.DataFormat.Default)]
        public string token
        {
            get
            {
                return this._token;
            }
            set
            {
                this._token = value;
            }
        }

        /// <summary>
        /// On-demand store for unknown tags.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
