/*
 * Returns two repeated lists: ActivityAchievementData under tag 1 and
 * PlayerActivityAchievementData under tag 3. Between them, under tag 2, is a required int
 * newSerialId. Both lists are readonly and created with the instance, so neither is ever null, and
 * decoding adds into them.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetActivityListPacketRes")]
    public class GetActivityListPacketRes : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<global::Packet.ActivityAchievementData> _activityData = new global::System.Collections.Generic.List<global::Packet.ActivityAchievementData>();
        private int _newSerialId;
        private readonly global::System.Collections.Generic.List<global::Packet.PlayerActivityAchievementData> _playerActivityData = new global::System.Collections.Generic.List<global::Packet.PlayerActivityAchievementData>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"activityData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.ActivityAchievementData> activityData
        {
            get { return _activityData; }
        }

        /// <summary>
        /// Has the same int type and varint encoding as the serialId sent in GetActivityListPacket.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"newSerialId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int newSerialId
        {
            get { return _newSerialId; }
            set { _newSerialId = value; }
        }

        /// <summary>
        /// Nothing in this class ties an entry of playerActivityData to an entry of activityData.
        /// Either list may be empty while the other is not.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"playerActivityData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.PlayerActivityAchievementData> playerActivityData
        {
            get { return _playerActivityData; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
