/*
 * Request message carrying a battleHelperId, a missionId, a list of partner IDs and a type code,
 * which protobuf-net reads and writes by tag number. Fields marked IsRequired are written even
 * when they hold zero. partnerIDs is repeated and adds nothing to the payload when empty.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BattlePacket")]
    public class BattlePacket : global::ProtoBuf.IExtensible
    {
        private int _battleHelperId;
        private long _missionId;
        /// <summary>
        /// Readonly and created up front, so the getter never returns null. protobuf-net fills it
        /// by adding to this same list, and because the list is not packed, each element is written
        /// under its own tag 3 key.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _partnerIDs = new global::System.Collections.Generic.List<long>();
        private int _type;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"battleHelperId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int battleHelperId
        {
            get { return _battleHelperId; }
            set { _battleHelperId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"missionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long missionId
        {
            get { return _missionId; }
            set { _missionId = value; }
        }

        [global::ProtoBuf.ProtoMember(3, Name = @"partnerIDs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> partnerIDs
        {
            get { return _partnerIDs; }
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
