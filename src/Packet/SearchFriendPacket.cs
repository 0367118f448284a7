/*
 * Request with a required string keyword at tag 1 and a required int type at tag 2.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [Serializable, ProtoContract(Name="SearchFriendPacket")]
    public class SearchFriendPacket : IExtensible
    {
        private string _keyword;
        private int _type;
        private IExtension extensionObject;
        
        /// <summary>
        /// A string goes on the wire as length-prefixed UTF-8. The backing field starts as null and
        /// this class supplies no default, so callers assign keyword themselves.
        /// </summary>
        [ProtoMember(1, IsRequired=true, DataFormat=DataFormat.Default, Name="keyword")]
        public string keyword
        {
            get
            {
                return this._keyword;
            }
            set
            {
                this._keyword = value;
            }
        }
        
        [ProtoMember(2, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="type")]
        public int type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
