/*
 * Sends two required ints: detailId as field 1 and id as field 2.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetActivityRewardPacket")]
    public class GetActivityRewardPacket : global::ProtoBuf.IExtensible
    {
        private int _detailId;
        private int _id;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// The field numbers fix the encoding. Swapping the order of the two properties in source
        /// changes nothing on the wire, but swapping their tag numbers would.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"detailId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int detailId
        {
            get { return _detailId; }
            set { _detailId = value; }
        }

        /// <summary>
        /// This id is an int, unlike the long id in GetAchievementRewardPacket.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
