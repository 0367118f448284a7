/*
 * Sends one choice among three worship kinds as field 1, encoded on the wire as the enum's integer
 * value.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueWorshipPacket")]
    public class LeagueWorshipPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts at 0, which is none of TYPE_1 to TYPE_3, so type should be set before sending;
        /// the field is required and is always written.
        /// </summary>
        private global::Packet.LeagueWorshipPacket.WorshipType _type;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::Packet.LeagueWorshipPacket.WorshipType type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// The wire carries the Value numbers 1 to 3, so changing a number breaks agreement with
        /// peers, while renaming a member does not.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"WorshipType")]
        public enum WorshipType
        {
            [global::ProtoBuf.ProtoEnum(Name = @"TYPE_1", Value = 1)]
            TYPE_1 = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"TYPE_2", Value = 2)]
            TYPE_2 = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"TYPE_3", Value = 3)]
            TYPE_3 = 3
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
