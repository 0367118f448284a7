/*
 * Returns three required values, a long businessStoreId at field 1, a long endTime at field 2 and
 * an int errorCode at field 3, all encoded as varints and written even when zero.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetTutorialBusinessPacketRes")]
    public class GetTutorialBusinessPacketRes : global::ProtoBuf.IExtensible
    {
        private long _businessStoreId;
        private long _endTime;
        private int _errorCode;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// The field numbers, not the property names, identify these values on the wire, so
        /// reordering or renumbering fields 1 to 3 breaks exchange with peers that use the old
        /// numbers.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"businessStoreId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long businessStoreId
        {
            get { return _businessStoreId; }
            set { _businessStoreId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long endTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        /// <summary>
        /// errorCode sits at field 3 here, not at field 1 as in several other replies, so code that
        /// matches raw tags must not assume one fixed number.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
