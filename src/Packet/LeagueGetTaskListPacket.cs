/*
 * Defines a protobuf-net request message whose one required field, getTaskType, is a nested enum
 * with two members.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueGetTaskListPacket")]
    public class LeagueGetTaskListPacket : global::ProtoBuf.IExtensible
    {
        private global::Packet.LeagueGetTaskListPacket.GetTaskType _getTaskType;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// The enum travels as its numeric value in a plain varint and is written even when it is
        /// NORMAL, the zero member.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"getTaskType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::Packet.LeagueGetTaskListPacket.GetTaskType getTaskType
        {
            get { return _getTaskType; }
            set { _getTaskType = value; }
        }

        [global::ProtoBuf.ProtoContract(Name = @"GetTaskType")]
        public enum GetTaskType
        {
            /// <summary>
            /// ProtoEnum Value sets the number sent for each member; changing it alters what the
            /// peer receives.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name = @"NORMAL", Value = 0)]
            NORMAL = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"REFRESH_WITH_DAIMOND", Value = 1)]
            REFRESH_WITH_DAIMOND = 1
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
