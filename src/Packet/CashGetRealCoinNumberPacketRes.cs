/*
 * Defines a protobuf-net message of three required ints: errorCode at tag 1, realNum at tag 2 and
 * coinNum at tag 3. The properties are declared in a different order from the tags, but
 * serialization follows the tag numbers.
 */
namespace Packet
{
    using System;

    [ProtoBuf.ProtoContract(Name="CashGetRealCoinNumberPacketRes")]
    [Serializable]
    public class CashGetRealCoinNumberPacketRes : ProtoBuf.IExtensible
    {
        /// <summary>
        /// All three fields start at 0, and because every member is required those zeros are still
        /// written.
        /// </summary>
        private int _errorCode;
        private int _realNum;
        private int _coinNum;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Tag 3 is declared first; moving it within the class does not change its position on the
        /// wire.
        /// </summary>
        [ProtoBuf.ProtoMember(3, IsRequired=true, Name="coinNum", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int coinNum
        {
            get
            {
                return this._coinNum;
            }
            set
            {
                this._coinNum = value;
            }
        }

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

        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="realNum", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int realNum
        {
            get
            {
                return this._realNum;
            }
            set
            {
                this._realNum = value;
            }
        }

        /// <summary>
        /// Holds undeclared tags in a store created lazily.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
