/*
 * Protobuf reply with a required long as field 1 and an optional nested RivalPartnerInfo as field
 * 2.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeBossBattlePacketRes")]
    public class AngelEyeBossBattlePacketRes : global::ProtoBuf.IExtensible
    {
        private long _battleId;
        private global::Packet.RivalPartnerInfo _rivalPartnerInfo = null;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"battleId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long battleId
        {
            get { return _battleId; }
            set { _battleId = value; }
        }

        /// <summary>
        /// With DefaultValue(null) and IsRequired false, a null value is not written, and a reply
        /// without field 2 leaves the property null, so readers must check it before use.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"rivalPartnerInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.RivalPartnerInfo rivalPartnerInfo
        {
            get { return _rivalPartnerInfo; }
            set { _rivalPartnerInfo = value; }
        }

        /// <summary>
        /// Unknown fields are kept in extensionObject, which is created only when asked for.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
