/*
 * Describes one guarder as a protobuf message: an optional LeaderPartnerDisplay, a name, a
 * repeated list of Partner messages and four required integers, lv, power, vipLv and locate.
 * Required integers are always written, while the leader and name are left out when they equal
 * their defaults. The extension object keeps unknown fields so they survive a read followed by a
 * write.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Guarder")]
    public class Guarder : global::ProtoBuf.IExtensible
    {
        private global::Packet.LeaderPartnerDisplay _leader = null;
        private int _lv;
        /// <summary>
        /// Starts as an empty string so an absent name reads back as "" rather than null.
        /// </summary>
        private string _name = "";
        private readonly global::System.Collections.Generic.List<global::Packet.Partner> _partners = new global::System.Collections.Generic.List<global::Packet.Partner>();
        private int _power;
        private int _vipLv;
        private int _locate;
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"leader", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.LeaderPartnerDisplay leader
        {
            get { return _leader; }
            set { _leader = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"lv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int lv
        {
            get { return _lv; }
            set { _lv = value; }
        }

        /// <summary>
        /// With DefaultValue("") an empty name is not written, so the receiver cannot tell an empty
        /// name from one that was never set.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Holds full Partner messages, not ids; each is written as a nested message under field 4,
        /// and decoding adds to the list created above, which is never null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name = @"partners", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.Partner> partners
        {
            get { return _partners; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int power
        {
            get { return _power; }
            set { _power = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"vipLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int vipLv
        {
            get { return _vipLv; }
            set { _vipLv = value; }
        }

        /// <summary>
        /// locate is a plain integer with no enum attached, so the serializer places no range on
        /// the values it carries.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"locate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int locate
        {
            get { return _locate; }
            set { _locate = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
