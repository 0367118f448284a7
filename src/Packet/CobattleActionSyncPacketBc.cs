/*
 * Carries only the data string under tag 1. It is the same field as in CobattleActionSyncPacket,
 * without isAll or partyToken.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CobattleActionSyncPacketBc")]
    public class CobattleActionSyncPacketBc : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Defaults to "" and is left off the wire when empty or null, so it always reads back as
        /// "" rather than null.
        /// </summary>
        private string _data = "";
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string data
        {
            get { return _data; }
            set { _data = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
