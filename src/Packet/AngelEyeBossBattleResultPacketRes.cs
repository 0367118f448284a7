/*
 * Protobuf reply with required errorCode and rank as fields 1 and 2, followed by two optional
 * nested messages: a Package as field 3 and an Acquisition as field 4.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeBossBattleResultPacketRes")]
    public class AngelEyeBossBattleResultPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        private int _rank;
        private global::Packet.Package _rewards = null;
        private global::Packet.Acquisition _threeStartTreasure = null;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Both required ints are always written, including 0, so the reply still carries them when
        /// the optional parts are absent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int rank
        {
            get { return _rank; }
            set { _rank = value; }
        }

        /// <summary>
        /// Optional: not written while null, and left null when a reply carries no field 3, so
        /// check before reading it.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Package rewards
        {
            get { return _rewards; }
            set { _rewards = value; }
        }

        /// <summary>
        /// Optional like rewards: a reply without field 4 leaves it null.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"threeStartTreasure", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Acquisition threeStartTreasure
        {
            get { return _threeStartTreasure; }
            set { _threeStartTreasure = value; }
        }

        /// <summary>
        /// Keeps fields with unknown numbers in extensionObject, which is created only when
        /// createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
