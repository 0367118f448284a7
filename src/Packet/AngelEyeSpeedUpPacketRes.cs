/*
 * Returns a required errorCode and an optional nested AngelEyeGrid under tag 2. protobuf-net
 * writes the grid as a length-delimited submessage only when gridData is non-null.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeSpeedUpPacketRes")]
    public class AngelEyeSpeedUpPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        private global::Packet.AngelEyeGrid _gridData = null;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// As a submessage, tag 2 has the key (2 &lt;&lt; 3) | 2 = 0x12, followed by the grid's
        /// byte length. A null gridData writes nothing, and reading a message without tag 2 leaves
        /// it null.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"gridData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.AngelEyeGrid gridData
        {
            get { return _gridData; }
            set { _gridData = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
