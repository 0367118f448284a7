/*
 * An empty protobuf-net message with no declared fields. Its only member state is the extension
 * object, which holds whatever fields a peer includes.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name = @"LeagueBattleRecoverPointPacket")]
    public class LeagueBattleRecoverPointPacket : IExtensible
    {
        private IExtension extensionObject;

        public LeagueBattleRecoverPointPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
