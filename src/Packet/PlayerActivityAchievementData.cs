/*
 * Groups a list of achievement details under one activity id, with the details as repeated field 1
 * and the id as field 2.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerActivityAchievementData")]
    public class PlayerActivityAchievementData : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Built with the object and read-only, so it is never null; deserialization appends each
        /// PlayerActivityAchievementDetail it reads, in wire order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.PlayerActivityAchievementDetail> _detail = new global::System.Collections.Generic.List<global::Packet.PlayerActivityAchievementDetail>();
        private int _id;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"detail", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.PlayerActivityAchievementDetail> detail
        {
            get { return _detail; }
        }

        /// <summary>
        /// Required, so it is written as key 0x10 plus a varint even when the id is 0.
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
