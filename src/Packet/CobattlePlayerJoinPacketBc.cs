/*
 * Wraps a single optional CobattleMember, newMember, as nested message field 1. The same member
 * type is listed in CobattleJoinRoomPacketRes.members.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CobattlePlayerJoinPacketBc")]
    public class CobattlePlayerJoinPacketBc : global::ProtoBuf.IExtensible
    {
        private global::Packet.CobattleMember _newMember = null;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Optional with a null default, so a packet sent without a member decodes with newMember
        /// still null.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"newMember", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.CobattleMember newMember
        {
            get { return _newMember; }
            set { _newMember = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
