/*
 * Sends one required int, type, as protobuf-net field 1. This class gives the int no named set of
 * values, so any int is passed through.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetAchievementListPacket")]
    public class GetAchievementListPacket : global::ProtoBuf.IExtensible
    {
        private int _type;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Always serialized, including at 0, because IsRequired turns off the skipping of default
        /// values.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
