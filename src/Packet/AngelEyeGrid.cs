/*
 * Protobuf record of four required fields: two longs (id, time) and two ints (index, type). It is
 * embedded by the grid-list and reward responses and by AngelEyeInitPacket, so changing it changes
 * all of those messages.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeGrid")]
    public class AngelEyeGrid : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// id and time are long, so values beyond the int range survive a round trip; index and
        /// type are int.
        /// </summary>
        private long _id;
        private int _index;
        private long _time;
        private int _type;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// All four members are required, so every grid entry on the wire carries all four fields,
        /// even when a value is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long time
        {
            get { return _time; }
            set { _time = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
