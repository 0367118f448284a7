/*
 * Reports the end of a trial tower battle: a required battleId and result, plus two repeated
 * PartnerHP lists, enemyHpList and partnerHpList. The two lists share one element type, so their
 * tags (2 and 3) are the only thing that keeps them apart on the wire.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"TrialTowerEndBattlePacket")]
    public class TrialTowerEndBattlePacket : global::ProtoBuf.IExtensible
    {
        private int _battleId;
        /// <summary>
        /// Both lists are readonly and created up front, so they are never null and are filled with
        /// Add before serializing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.PartnerHP> _enemyHpList = new global::System.Collections.Generic.List<global::Packet.PartnerHP>();
        private readonly global::System.Collections.Generic.List<global::Packet.PartnerHP> _partnerHpList = new global::System.Collections.Generic.List<global::Packet.PartnerHP>();
        private int _result;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"battleId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int battleId
        {
            get { return _battleId; }
            set { _battleId = value; }
        }

        /// <summary>
        /// If tags 2 and 3 were swapped on one side only, the peer would read enemy entries as
        /// partner entries without any error, because the element type is the same.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"enemyHpList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.PartnerHP> enemyHpList
        {
            get { return _enemyHpList; }
        }

        [global::ProtoBuf.ProtoMember(3, Name = @"partnerHpList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.PartnerHP> partnerHpList
        {
            get { return _partnerHpList; }
        }

        /// <summary>
        /// result is a plain int, and no enum here limits its values. It is always written, even
        /// when it is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// Keeps unknown tags so that re-serialization passes them through.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
