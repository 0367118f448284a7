/*
 * Carries a single required openHour integer at tag 1, always written even when zero. No range is
 * enforced here, so any int, including negatives, is accepted and sent as a plain varint.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueSetFeastOpenTimePacket")]
    public class LeagueSetFeastOpenTimePacket : global::ProtoBuf.IExtensible
    {
        private int _openHour;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"openHour", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int openHour
        {
            get { return _openHour; }
            set { _openHour = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
