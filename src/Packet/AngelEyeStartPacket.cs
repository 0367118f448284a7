/*
 * Sends a required int index and a required 64-bit partnerId as tags 1 and 2. protobuf-net reads
 * and writes both through the plain properties, and any unknown fields go to the extension store.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeStartPacket")]
    public class AngelEyeStartPacket : global::ProtoBuf.IExtensible
    {
        private int _index;
        private long _partnerId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }

        /// <summary>
        /// partnerId is a long, so ids past int range fit. Under TwosComplement, a value of 300
        /// encodes as the varint AC 02 after the key 0x10.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"partnerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long partnerId
        {
            get { return _partnerId; }
            set { _partnerId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
