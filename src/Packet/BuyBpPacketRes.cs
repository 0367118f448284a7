/*
 * Response carrying a required buyBpTime and errorCode and an optional BpAmount Pack. Its tag
 * order differs from BuyApPacketRes, where the Pack comes first at tag 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BuyBpPacketRes")]
    public class BuyBpPacketRes : global::ProtoBuf.IExtensible
    {
        private int _buyBpTime;
        private int _errorCode;
        /// <summary>
        /// Null unless the sender sets it, and left out of the output while null, so reading code
        /// has to handle its absence.
        /// </summary>
        private global::Packet.Pack _BpAmount = null;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Here buyBpTime is tag 1 and errorCode is tag 2, so code shared with BuyApPacketRes
        /// cannot assume matching tag numbers.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"buyBpTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int buyBpTime
        {
            get { return _buyBpTime; }
            set { _buyBpTime = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"BpAmount", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Pack BpAmount
        {
            get { return _BpAmount; }
            set { _BpAmount = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
