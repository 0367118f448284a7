/*
 * A protobuf-net message mixing scalars and lists. The required ints errorCode, achievedCount and
 * invitedCount are always written, invitedCode only when it is non-empty, and achievedRewards and
 * inviteCodeRewards once per element. Field numbers 1 to 6 follow the property order, but the
 * private fields are declared in a different order, which has no effect on the wire.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetInviteInfoPacketRes")]
    public class GetInviteInfoPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        private int _achievedCount;
        /// <summary>
        /// Both lists are readonly and created with the object, so they are never null.
        /// protobuf-net appends incoming elements, and each element is written as its own
        /// length-prefixed nested message.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.InviteAchievedReward> _achievedRewards = new global::System.Collections.Generic.List<global::Packet.InviteAchievedReward>();
        private readonly global::System.Collections.Generic.List<global::Packet.ItemAmount> _inviteCodeRewards = new global::System.Collections.Generic.List<global::Packet.ItemAmount>();
        private string _invitedCode = "";
        private int _invitedCount;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"achievedCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int achievedCount
        {
            get { return _achievedCount; }
            set { _achievedCount = value; }
        }

        [global::ProtoBuf.ProtoMember(3, Name = @"achievedRewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.InviteAchievedReward> achievedRewards
        {
            get { return _achievedRewards; }
        }

        [global::ProtoBuf.ProtoMember(4, Name = @"inviteCodeRewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.ItemAmount> inviteCodeRewards
        {
            get { return _inviteCodeRewards; }
        }

        /// <summary>
        /// An invitedCode equal to the empty-string DefaultValue is skipped on write; when the
        /// field is absent on read, the initial empty string remains.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"invitedCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string invitedCode
        {
            get { return _invitedCode; }
            set { _invitedCode = value; }
        }

        /// <summary>
        /// invitedCount is field 6 and required, so it is always present; when it is zero it is the
        /// two bytes 0x30 0x00.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"invitedCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int invitedCount
        {
            get { return _invitedCount; }
            set { _invitedCount = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
