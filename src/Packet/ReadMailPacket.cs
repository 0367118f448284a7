/*
 * Sends one required int, mailId, at tag 1. It is always written, so a mailId of 0 still goes out
 * as the two bytes 0x08 0x00.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ReadMailPacket")]
    public class ReadMailPacket : global::ProtoBuf.IExtensible
    {
        private int _mailId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"mailId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mailId
        {
            get { return _mailId; }
            set { _mailId = value; }
        }

        /// <summary>
        /// Holds any fields with unknown tags so that they are not lost on re-serialization.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
