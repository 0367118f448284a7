/*
 * Describes one entry with three required ints, id, linkCount and detail, at fields 1 to 3; all
 * are written as varints even when zero.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"InfiniteBingo")]
    public class InfiniteBingo : global::ProtoBuf.IExtensible
    {
        private int _id;
        private int _linkCount;
        private int _detail;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"linkCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int linkCount
        {
            get { return _linkCount; }
            set { _linkCount = value; }
        }

        /// <summary>
        /// detail is a bare integer here; nothing in the type gives its values meaning, and a
        /// negative value would take ten bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"detail", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int detail
        {
            get { return _detail; }
            set { _detail = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
