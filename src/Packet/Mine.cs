/*
 * Describes one mine by owner name, finish time, guard list, ids, output and type under tags 1 to
 * 7. Every number field is required and always written, and the owner name is dropped when it
 * equals its default. Guarders arrive as repeated entries that are appended to a list that is
 * never null.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Mine")]
    public class Mine : global::ProtoBuf.IExtensible
    {
        private string _exploerMineOwnerName = "";
        private long _finishTime;
        /// <summary>
        /// Read-only and built with the object; each tag-3 entry becomes one Guarder, so the list
        /// order matches the order on the wire.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.Guarder> _guarders = new global::System.Collections.Generic.List<global::Packet.Guarder>();
        private int _mineId;
        private int _mineSerial;
        private int _output;
        private int _type;
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"exploerMineOwnerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string exploerMineOwnerName
        {
            get { return _exploerMineOwnerName; }
            set { _exploerMineOwnerName = value; }
        }

        /// <summary>
        /// A long varint; tag 2 gives the key byte 0x10.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"finishTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long finishTime
        {
            get { return _finishTime; }
            set { _finishTime = value; }
        }

        [global::ProtoBuf.ProtoMember(3, Name = @"guarders", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.Guarder> guarders
        {
            get { return _guarders; }
        }

        /// <summary>
        /// mineId and mineSerial are separate required ints under tags 4 and 5, and peers match
        /// them only by those numbers, so swapping the tags would swap the two values for any peer
        /// that keeps the old ones.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"mineId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mineId
        {
            get { return _mineId; }
            set { _mineId = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"mineSerial", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mineSerial
        {
            get { return _mineSerial; }
            set { _mineSerial = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"output", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int output
        {
            get { return _output; }
            set { _output = value; }
        }

        /// <summary>
        /// type is a plain int with no enum, so any value passes through unchecked.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
