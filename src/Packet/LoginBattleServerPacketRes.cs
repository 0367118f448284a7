/*
 * Returns a single required status code for the battle-server login as field 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LoginBattleServerPacketRes")]
    public class LoginBattleServerPacketRes : global::ProtoBuf.IExtensible
    {
        private int _erroeCode;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Only tag 1 reaches the wire, so the Name string and the property spelling can change
        /// without affecting peers, but the tag number cannot.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"erroeCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int erroeCode
        {
            get { return _erroeCode; }
            set { _erroeCode = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
