/*
 * Sends a research type as a plain integer together with a study type drawn from a nested enum,
 * both required under tags 1 and 2. The enum is written as its integer value, 0, 1 or 2.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueStudyResearchPacket")]
    public class LeagueStudyResearchPacket : global::ProtoBuf.IExtensible
    {
        private int _researchType;
        /// <summary>
        /// Starts as TYPE_1, value 0, so an instance that is never assigned sends TYPE_1.
        /// </summary>
        private global::Packet.LeagueStudyResearchPacket.StudyType _studyType;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"researchType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int researchType
        {
            get { return _researchType; }
            set { _researchType = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"studyType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::Packet.LeagueStudyResearchPacket.StudyType studyType
        {
            get { return _studyType; }
            set { _studyType = value; }
        }

        /// <summary>
        /// The ProtoEnum values equal the C# values here, so a cast from int agrees with the wire
        /// value; for example, TYPE_2 is sent as 1.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"StudyType")]
        public enum StudyType
        {
            [global::ProtoBuf.ProtoEnum(Name = @"TYPE_1", Value = 0)]
            TYPE_1 = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"TYPE_2", Value = 1)]
            TYPE_2 = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"TYPE_3", Value = 2)]
            TYPE_3 = 2
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
