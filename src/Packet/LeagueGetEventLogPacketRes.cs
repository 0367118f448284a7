/*
 * Defines a protobuf-net reply message with a required int errorCode (field 1) and a repeated list
 * of LeagueEventLog entries (field 2).
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueGetEventLogPacketRes")]
    public class LeagueGetEventLogPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// Never replaced: protobuf-net decodes field 2 by adding each LeagueEventLog to this
        /// existing list in the order read. An empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.LeagueEventLog> _logs = new global::System.Collections.Generic.List<global::Packet.LeagueEventLog>();
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Written even when it is zero, as IsRequired is true.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(2, Name = @"logs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.LeagueEventLog> logs
        {
            get { return _logs; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
