/*
 * An empty protobuf-net message with no fields of its own. Its only state is the extension object,
 * which keeps any fields a peer sends so that they survive being read and written again.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name = @"LeagueBattleJoinPacketBc")]
    public class LeagueBattleJoinPacketBc : IExtensible
    {
        private IExtension extensionObject;

        public LeagueBattleJoinPacketBc()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
