/*
 * Defines a protobuf-net message holding only a required int error code at tag 1.
 */
namespace Packet
{
    using System;

    [ProtoBuf.ProtoContract(Name="CashFailPacketRes")]
    [Serializable]
    public class CashFailPacketRes : ProtoBuf.IExtensible
    {
        private int _errorCode;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Always written, even when 0, because IsRequired is set; TwosComplement keeps it a plain
        /// varint.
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
        /// Unknown tags read from the wire are kept here.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
