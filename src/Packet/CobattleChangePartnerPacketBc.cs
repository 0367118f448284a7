/*
 * Pairs a required index with an optional nested RivalPartnerInfo message.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CobattleChangePartnerPacketBc")]
    public class CobattleChangePartnerPacketBc : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// index is required and written even when 0, so a 0 on the wire cannot be told apart from
        /// an index that was never set.
        /// </summary>
        private int _index;
        /// <summary>
        /// Null by default and skipped on the wire when null. A receiver may therefore get an index
        /// with no partnerInfo, and must check for null before reading it.
        /// </summary>
        private global::Packet.RivalPartnerInfo _partnerInfo = null;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"partnerInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.RivalPartnerInfo partnerInfo
        {
            get { return _partnerInfo; }
            set { _partnerInfo = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
