/*
 * Returns a required int errorCode as protobuf-net field 1 and a repeated list of long sendIds as
 * field 2.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"FriendSendAllGiftPacketRes")]
    public class FriendSendAllGiftPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// Readonly and always allocated, so sendIds is never null and decoded ids are added to it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _sendIds = new global::System.Collections.Generic.List<long>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// Not packed, so each id is written with its own tag, and an empty list writes nothing for
        /// field 2.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"sendIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> sendIds
        {
            get { return _sendIds; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
