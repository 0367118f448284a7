/*
 * A protobuf-net message with a repeated list of RankingData messages as field 1 and a required
 * errorCode as field 2, the reverse of the numbering used by several other messages.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetRankingListPacketRes")]
    public class GetRankingListPacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// rankingData is never null, since it is readonly and created with the object. Each
        /// element is written as its own length-prefixed entry and appended on read.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.RankingData> _rankingData = new global::System.Collections.Generic.List<global::Packet.RankingData>();
        private int _errorCode;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"rankingData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.RankingData> rankingData
        {
            get { return _rankingData; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
