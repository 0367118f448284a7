/*
 * Message with no declared fields, so it encodes to zero bytes unless its extension object
 * captured unknown fields when it was received.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [Serializable, ProtoContract(Name="RefreshSystemSwitchPacketBc")]
    public class RefreshSystemSwitchPacketBc : IExtensible
    {
        private IExtension extensionObject;
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
