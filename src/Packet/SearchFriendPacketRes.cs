/*
 * Response that returns a repeated list of Friend sub-messages at tag 1. An empty list writes
 * nothing, and because the property has only a getter, decoding adds into the list created at
 * construction.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
namespace Packet
{
    [Serializable, ProtoContract(Name="SearchFriendPacketRes")]
    public class SearchFriendPacketRes : IExtensible
    {
        private IExtension extensionObject;
        private readonly List<Friend> _friendList = new List<Friend>();

        [ProtoMember(1, DataFormat=DataFormat.Default, Name="friendList")]
        public List<Friend> friendList
        {
            get
            {
                return this._friendList;
            }
        }
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
