/*
 * Defines a protobuf-net message pairing a required int error code at tag 1 with a required string
 * state at tag 2. Neither value is interpreted here.
 */
namespace Packet
{
    using System;

    [ProtoBuf.ProtoContract(Name="CashCheckBuyPacketRes")]
    [Serializable]
    public class CashCheckBuyPacketRes : ProtoBuf.IExtensible
    {
        private int _errorCode;
        private string _state;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Varint-encoded, so a negative code takes ten bytes on the wire.
        /// </summary>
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
        /// CashFailPacket uses the same property name and tag, state at 2.
        /// </summary>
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
        /// Lazily created store for undeclared tags.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
