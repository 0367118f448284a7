/*
 * Protobuf batch request that wraps many AngelEyeFinishPacket messages in one repeated field, so
 * several finishes travel in a single message.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeOneTouchFinishAndGetRewardPacket")]
    public class AngelEyeOneTouchFinishAndGetRewardPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Each inner packet is written as its own length-prefixed field-1 entry, and an empty list
        /// produces an empty message.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.AngelEyeFinishPacket> _packets = new global::System.Collections.Generic.List<global::Packet.AngelEyeFinishPacket>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"packets", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.AngelEyeFinishPacket> packets
        {
            get { return _packets; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
