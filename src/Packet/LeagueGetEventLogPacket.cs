/*
 * Defines a protobuf-net request message carrying one required int, nowCount, as field 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueGetEventLogPacket")]
    public class LeagueGetEventLogPacket : global::ProtoBuf.IExtensible
    {
        private int _nowCount;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Written even when zero because IsRequired is true. TwosComplement stores it as a plain
        /// varint, so a negative count takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"nowCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int nowCount
        {
            get { return _nowCount; }
            set { _nowCount = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
