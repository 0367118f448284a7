/*
 * Defines a protobuf-net message with a required integer errorCode at field 1 and an optional
 * Acquisition reward at field 2. Fields not recognized on read are kept in the extension object
 * and written back on the next write.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetStarGatherRewardPacketRes")]
    public class GetStarGatherRewardPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        private global::Packet.Acquisition _reward = null;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// Left null, the reward is omitted from the output, and it stays null when field 2 is
        /// absent on read, so readers must check it.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Acquisition reward
        {
            get { return _reward; }
            set { _reward = value; }
        }

        /// <summary>
        /// The ref lets the shared helper assign a newly created store into this instance's field
        /// when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
