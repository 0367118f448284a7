/*
 * Defines a protobuf-net message with a required int error code at tag 1 and a required 64-bit
 * timeLeft at tag 2.
 */
namespace Packet
{
    using System;

    [ProtoBuf.ProtoContract(Name="CashGetTimeLeftPacketRes")]
    [Serializable]
    public class CashGetTimeLeftPacketRes : ProtoBuf.IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// A long rather than an int, so values beyond the int range are carried without
        /// truncation.
        /// </summary>
        private long _timeLeft;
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
        /// Varint-encoded long: a negative value takes ten bytes, and 0 is still written because
        /// the member is required.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="timeLeft", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public long timeLeft
        {
            get
            {
                return this._timeLeft;
            }
            set
            {
                this._timeLeft = value;
            }
        }

        /// <summary>
        /// Lazily created extension store.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
