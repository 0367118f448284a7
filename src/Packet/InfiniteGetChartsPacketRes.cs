/*
 * Returns a repeated list of ChartsPlayerInfo messages at field 1 and, unlike most replies here,
 * no errorCode field.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"InfiniteGetChartsPacketRes")]
    public class InfiniteGetChartsPacketRes : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<global::Packet.ChartsPlayerInfo> _chartsPlayerInfos = new global::System.Collections.Generic.List<global::Packet.ChartsPlayerInfo>();
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Entries keep wire order; the list is never null, and an empty list is not written, so an
        /// empty reply has no bytes apart from any kept unknown fields.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"chartsPlayerInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.ChartsPlayerInfo> chartsPlayerInfos
        {
            get { return _chartsPlayerInfos; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
