/*
 * Protobuf response with a required errorCode and an optional Mine sub-message. A reader has to
 * check mine for null, because field 2 is not required.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeGetMinePacketRes")]
    public class AngelEyeGetMinePacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        private global::Packet.Mine _mine = null;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// DefaultValue(null) with IsRequired false means a null mine is skipped on write, and a
        /// missing field 2 leaves it null after reading.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"mine", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Mine mine
        {
            get { return _mine; }
            set { _mine = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
