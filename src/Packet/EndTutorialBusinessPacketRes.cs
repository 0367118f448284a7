/*
 * Protobuf-net reply with two required fields, errorCode at tag 1 and endTime at tag 2, plus the
 * usual extension holder for fields outside the contract.
 */
namespace Packet
{
    using ProtoBuf;
    using System;

    [ProtoContract(Name="EndTutorialBusinessPacketRes"), Serializable]
    public class EndTutorialBusinessPacketRes : IExtensible
    {
        private int _errorCode;
        private long _endTime;
        private IExtension extensionObject;

        public EndTutorialBusinessPacketRes()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired=true, Name="errorCode", DataFormat=DataFormat.TwosComplement)]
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
        /// A 64-bit varint. With TwosComplement a negative value is written in ten bytes rather
        /// than zigzag-encoded, so sender and contract must agree on the format; being required, it
        /// is written even when zero.
        /// </summary>
        [ProtoMember(2, IsRequired=true, Name="endTime", DataFormat=DataFormat.TwosComplement)]
        public long endTime
        {
            get
            {
                return this._endTime;
            }
            set
            {
                this._endTime = value;
            }
        }
    }
}
