/*
 * Returns a single repeated list of ChartsPlayerInfo under tag 1 and nothing else, so an empty
 * list makes the whole message zero bytes.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ArenaGetRankingListPacketRes")]
    public class ArenaGetRankingListPacketRes : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<global::Packet.ChartsPlayerInfo> _playerBasicInfo = new global::System.Collections.Generic.List<global::Packet.ChartsPlayerInfo>();
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// The property is get-only, so protobuf-net appends each tag 1 entry it reads to the
        /// existing list, and entries keep the order in which they were written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"playerBasicInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.ChartsPlayerInfo> playerBasicInfo
        {
            get { return _playerBasicInfo; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
