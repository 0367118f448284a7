/*
 * Defines a protobuf-net element type pairing an optional string content (field 1) with a required
 * long time (field 2). LeagueGetEventLogPacketRes carries a list of these.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueEventLog")]
    public class LeagueEventLog : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// An empty content matches DefaultValue and is not written; decoding keeps this empty
        /// initial value when field 1 is missing.
        /// </summary>
        private string _content = "";
        private long _time;
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"content", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string content
        {
            get { return _content; }
            set { _content = value; }
        }

        /// <summary>
        /// Required, so time is written even when it is zero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long time
        {
            get { return _time; }
            set { _time = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
