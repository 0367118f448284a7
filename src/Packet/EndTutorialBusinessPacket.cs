/*
 * Protobuf-net message with no fields of its own: it serialises to an empty body, and only unknown
 * fields read from the wire end up in the extension object.
 */
namespace Packet
{
    using ProtoBuf;
    using System;

    [ProtoContract(Name="EndTutorialBusinessPacket"), Serializable]
    public class EndTutorialBusinessPacket : IExtensible
    {
        private IExtension extensionObject;

        public EndTutorialBusinessPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
