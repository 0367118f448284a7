/*
 * Describes a guarder by reference: an int id, the leader as a long leaderId, level, name, power,
 * vipLv and the partners as a list of long ids rather than nested messages. Every member except
 * name and partners is required and written even when zero; name is omitted when empty.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GuarderInfo")]
    public class GuarderInfo : global::ProtoBuf.IExtensible
    {
        private int _id;
        private long _leaderId;
        private int _lv;
        private string _name = "";
        /// <summary>
        /// Partner ids only; each id is written as its own field 5 tag and varint, since the member
        /// is not marked packed.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _partners = new global::System.Collections.Generic.List<long>();
        private int _power;
        private int _vipLv;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// A long at field 2, where Guarder carries the leader as a nested LeaderPartnerDisplay at
        /// field 1, so the two types are not wire-compatible.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"leaderId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long leaderId
        {
            get { return _leaderId; }
            set { _leaderId = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"lv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int lv
        {
            get { return _lv; }
            set { _lv = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// TwosComplement varints: a negative id costs ten bytes on the wire, a small positive one
        /// a single byte after its tag.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, Name = @"partners", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> partners
        {
            get { return _partners; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int power
        {
            get { return _power; }
            set { _power = value; }
        }

        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"vipLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int vipLv
        {
            get { return _vipLv; }
            set { _vipLv = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
