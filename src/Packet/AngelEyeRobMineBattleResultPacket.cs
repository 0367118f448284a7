/*
 * Protobuf message holding two repeated PartnerHP lists: guarderHpList under field 1 and
 * partnerHpList under field 2.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeRobMineBattleResultPacket")]
    public class AngelEyeRobMineBattleResultPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Both lists share the element type, so only the field number tells them apart; swapping
        /// the numbers would silently swap guarder and partner entries.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.PartnerHP> _guarderHpList = new global::System.Collections.Generic.List<global::Packet.PartnerHP>();
        private readonly global::System.Collections.Generic.List<global::Packet.PartnerHP> _partnerHpList = new global::System.Collections.Generic.List<global::Packet.PartnerHP>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"guarderHpList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.PartnerHP> guarderHpList
        {
            get { return _guarderHpList; }
        }

        /// <summary>
        /// Readonly like the list above, so it is empty rather than null when field 2 is missing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"partnerHpList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.PartnerHP> partnerHpList
        {
            get { return _partnerHpList; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
