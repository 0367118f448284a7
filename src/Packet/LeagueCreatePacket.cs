/*
 * Defines a protobuf-net request message with one optional string, leagueName, as field 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueCreatePacket")]
    public class LeagueCreatePacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Initialized to an empty string rather than null. A value equal to the DefaultValue is
        /// not written, and decoding leaves this value in place when field 1 is absent.
        /// </summary>
        private string _leagueName = "";
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"leagueName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string leagueName
        {
            get { return _leagueName; }
            set { _leagueName = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
