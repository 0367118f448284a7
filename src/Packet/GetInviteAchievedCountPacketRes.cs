/*
 * A protobuf-net message with three required ints: achievedCount as field 1, errorCode as field 2
 * and invitedCount as field 3. All three are always written, so even an all-zero message takes six
 * bytes, a tag byte and a value byte per field.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetInviteAchievedCountPacketRes")]
    public class GetInviteAchievedCountPacketRes : global::ProtoBuf.IExtensible
    {
        private int _achievedCount;
        private int _errorCode;
        private int _invitedCount;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"achievedCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int achievedCount
        {
            get { return _achievedCount; }
            set { _achievedCount = value; }
        }

        /// <summary>
        /// Here errorCode is field 2, not field 1 as in several other messages. Only the number
        /// identifies it on the wire, not the name or its position in the source, so it must not be
        /// renumbered.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"invitedCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int invitedCount
        {
            get { return _invitedCount; }
            set { _invitedCount = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
