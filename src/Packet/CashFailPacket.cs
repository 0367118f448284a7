/*
 * Defines a protobuf-net message of two required strings, token at tag 1 and state at tag 2. Its
 * first field matches the token tag of CashCheckBuyPacket, so both messages encode a token the
 * same way.
 */
namespace Packet
{
    using System;

    [ProtoBuf.ProtoContract(Name="CashFailPacket")]
    [Serializable]
    public class CashFailPacket : ProtoBuf.IExtensible
    {
        private string _token;
        private string _state;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Written with a length prefix; because the member is required, an empty string still
        /// produces the tag with a length of 0.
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

        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="state", DataFormat=ProtoBuf.DataFormat.Default)]
        public string state
        {
            get
            {
                return this._state;
            }
            set
            {
                this._state = value;
            }
        }

        /// <summary>
        /// Extension store for unknown tags.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
