/*
 * Protobuf batch request carrying a repeated list of AngelEyeStartPacket messages under field 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeOneTouchStartPacket")]
    public class AngelEyeOneTouchStartPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Readonly and prebuilt, so packets is never null; callers Add start requests, and
        /// decoding appends them in wire order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.AngelEyeStartPacket> _packets = new global::System.Collections.Generic.List<global::Packet.AngelEyeStartPacket>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"packets", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.AngelEyeStartPacket> packets
        {
            get { return _packets; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
