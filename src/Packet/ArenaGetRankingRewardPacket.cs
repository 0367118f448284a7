/*
 * Requests by a required int activityId under tag 1. A value of 7 encodes as 08 07, and
 * protobuf-net writes the field even when it is 0. Unknown fields read with it are kept in the
 * extension store.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ArenaGetRankingRewardPacket")]
    public class ArenaGetRankingRewardPacket : global::ProtoBuf.IExtensible
    {
        private int _activityId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"activityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int activityId
        {
            get { return _activityId; }
            set { _activityId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
