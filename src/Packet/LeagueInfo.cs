/*
 * Describes one league as a protobuf message. The four integer fields id, lv, memberCount and
 * presidentLv are required and always written, while the three strings are optional and left off
 * the wire when they equal their empty default. On read, any absent string keeps its initial empty
 * value, so a fresh decode never yields null for those fields. Extra tags not mapped here are kept
 * by the extension object.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueInfo")]
    public class LeagueInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts as empty rather than null so it matches the DefaultValue attribute, which means a
        /// value of "" is skipped when serialized.
        /// </summary>
        private string _description = "";
        private int _id;
        private int _lv;
        private int _memberCount;
        private string _name = "";
        private int _presidentLv;
        private string _presidentName = "";
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it is zero, so a zero id still
        /// appears on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"lv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int lv
        {
            get { return _lv; }
            set { _lv = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"memberCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int memberCount
        {
            get { return _memberCount; }
            set { _memberCount = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"presidentLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int presidentLv
        {
            get { return _presidentLv; }
            set { _presidentLv = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"presidentName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string presidentName
        {
            get { return _presidentName; }
            set { _presidentName = value; }
        }

        /// <summary>
        /// Hands protobuf-net a lazily created store for unrecognized fields. With createIfMissing
        /// false it can return null while nothing has been stored.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
