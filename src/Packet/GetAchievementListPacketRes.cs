/*
 * Returns a repeated list of AchievementData messages under tag 1 and a required int
 * todayEnterTimes under tag 2.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetAchievementListPacketRes")]
    public class GetAchievementListPacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Allocated with the instance and readonly, so the list is never null. Decoding into an
        /// instance that is reused adds to whatever entries it already holds.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.AchievementData> _achievementData = new global::System.Collections.Generic.List<global::Packet.AchievementData>();
        private int _todayEnterTimes;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Each entry is a separate nested message under tag 1, and an empty list produces no bytes
        /// for this field.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"achievementData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.AchievementData> achievementData
        {
            get { return _achievementData; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"todayEnterTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int todayEnterTimes
        {
            get { return _todayEnterTimes; }
            set { _todayEnterTimes = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
