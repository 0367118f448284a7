/*
 * A protobuf-net request that holds only a list of strings under field 2. Field 1 is not declared,
 * so a field 1 sent by a peer ends up in the extension object. The list is created with the
 * object, is never null, and a read appends to it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name = @"LeagueBattleSetTeamPacket")]
    public class LeagueBattleSetTeamPacket : IExtensible
    {
        private IExtension extensionObject;
        private readonly List<string> _characterList = new List<string>();

        public LeagueBattleSetTeamPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(2, Name = @"characterList", DataFormat = DataFormat.Default)]
        public List<string> characterList
        {
            get
            {
                return this._characterList;
            }
        }
    }
}
