/*
 * Defines the protobuf-net request and reply for composing items. The request names a long
 * compositeId and an int compositeAmount. The reply returns an error code and an Acquisition
 * holding the result. Both request fields are required, so an amount of 0 is still sent.
 */
using ProtoBuf;

namespace Packet
{
    [ProtoContract(Name = @"CompositeItemPacket")]
    [global::System.Serializable]
    public class CompositeItemPacket : IExtensible
    {
        private long _compositeId;
        private int _compositeAmount;
        private IExtension extensionObject;

        public CompositeItemPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true, Name = @"compositeId", DataFormat = DataFormat.TwosComplement)]
        public long compositeId
        {
            get
            {
                return this._compositeId;
            }
            set
            {
                this._compositeId = value;
            }
        }

        /// <summary>
        /// There is no range check here. A negative amount goes out as a ten-byte varint because
        /// TwosComplement sign-extends ints to 64 bits.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"compositeAmount", DataFormat = DataFormat.TwosComplement)]
        public int compositeAmount
        {
            get
            {
                return this._compositeAmount;
            }
            set
            {
                this._compositeAmount = value;
            }
        }

    }

    [ProtoContract(Name = @"CompositeItemPacketRes")]
    [global::System.Serializable]
    public class CompositeItemPacketRes : IExtensible
    {
        private int _errorCode;
        private Acquisition _compositeResult;
        private IExtension extensionObject;

        public CompositeItemPacketRes()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = DataFormat.TwosComplement)]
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
        /// Nested Acquisition written length-prefixed at tag 2. The setter stores whatever
        /// reference it is given.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"compositeResult", DataFormat = DataFormat.Default)]
        public Acquisition compositeResult
        {
            get
            {
                return this._compositeResult;
            }
            set
            {
                this._compositeResult = value;
            }
        }
    }
}
