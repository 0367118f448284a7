/*
 * Response to ChartsGetMyContributionPacket, holding a required errorCode and a repeated list of
 * ChartsMyActivityInfo records, one per entry the sender adds.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChartsGetMyContributionPacketRes")]
    public class ChartsGetMyContributionPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// Never null, because the readonly field is created up front and protobuf-net fills it
        /// through the getter. An empty list means no records were sent, and merging into an
        /// existing instance appends to what is already there.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.ChartsMyActivityInfo> _myActivityInfos = new global::System.Collections.Generic.List<global::Packet.ChartsMyActivityInfo>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(2, Name = @"myActivityInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.ChartsMyActivityInfo> myActivityInfos
        {
            get { return _myActivityInfos; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
