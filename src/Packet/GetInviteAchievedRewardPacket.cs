/*
 * A protobuf-net message carrying one required int index as field 1. It is always written, so
 * index 0 is sent explicitly rather than left out.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetInviteAchievedRewardPacket")]
    public class GetInviteAchievedRewardPacket : global::ProtoBuf.IExtensible
    {
        private int _index;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Values above 127 need more than one varint byte; for example 300 takes two bytes after
        /// the tag.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
