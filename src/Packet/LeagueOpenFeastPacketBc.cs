/*
 * Carries feast end and start times as required 64-bit varints, end under tag 1 and start under
 * tag 2. Both are always written, even when zero.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueOpenFeastPacketBc")]
    public class LeagueOpenFeastPacketBc : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Kept as a raw long with no unit conversion here. Zero is sent explicitly on the wire
        /// because the field is required rather than defaulted.
        /// </summary>
        private long _feastEndTime;
        private long _feastStartTime;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"feastEndTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long feastEndTime
        {
            get { return _feastEndTime; }
            set { _feastEndTime = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"feastStartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long feastStartTime
        {
            get { return _feastStartTime; }
            set { _feastStartTime = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
