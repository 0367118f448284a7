/*
 * Request with no declared fields. It encodes to zero bytes unless its extension object holds
 * unknown fields.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [Serializable, ProtoContract(Name="StoreVerCheckPacket")]
    public class StoreVerCheckPacket : IExtensible
    {
        private IExtension extensionObject;
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
