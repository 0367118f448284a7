/*
 * Request carrying one required 64-bit activityId at tag 1, the same value type
 * ChartsMyActivityInfo uses for activityId.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChartsGetRankRewardPacket")]
    public class ChartsGetRankRewardPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required, so it is written even when zero and a reader always finds tag 1 present.
        /// </summary>
        private long _activityId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"activityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long activityId
        {
            get { return _activityId; }
            set { _activityId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
