/*
 * Response to a battle request, holding a battleId, a repeated reward list of Pack entries and an
 * optional rivalPartnerInfo, under tags 1 to 3.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BattlePacketRes")]
    public class BattlePacketRes : global::ProtoBuf.IExtensible
    {
        private int _battleId;
        private readonly global::System.Collections.Generic.List<global::Packet.Pack> _reward = new global::System.Collections.Generic.List<global::Packet.Pack>();
        /// <summary>
        /// Null until set or read from the wire. Because it is optional with a null default, it is
        /// left out of the output while null, so readers must check it before use.
        /// </summary>
        private global::Packet.RivalPartnerInfo _rivalPartnerInfo = null;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"battleId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int battleId
        {
            get { return _battleId; }
            set { _battleId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, Name = @"reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.Pack> reward
        {
            get { return _reward; }
        }

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"rivalPartnerInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.RivalPartnerInfo rivalPartnerInfo
        {
            get { return _rivalPartnerInfo; }
            set { _rivalPartnerInfo = value; }
        }

        /// <summary>
        /// Keeps fields under tags this class does not declare, so they survive a read and rewrite;
        /// the store is created only when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
