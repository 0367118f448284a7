/*
 * Protobuf message carrying a list of long ids as field 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AlbumGetFettersMissionPacketRes")]
    public class AlbumGetFettersMissionPacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is created once and exposed get-only, so reading appends to it rather than
        /// replacing it. When field 1 is absent it stays empty, never null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _missionListIds = new global::System.Collections.Generic.List<long>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"missionListIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> missionListIds
        {
            get { return _missionListIds; }
        }

        /// <summary>
        /// Keeps fields with unknown numbers in extensionObject, which is created only when
        /// createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
