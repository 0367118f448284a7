/*
 * Response that returns a single required int version at tag 1. protobuf-net writes it even when
 * zero, and unknown fields are kept in the extension object.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [Serializable, ProtoContract(Name="StoreVerCheckPacketRes")]
    public class StoreVerCheckPacketRes : IExtensible
    {
        private int _version;
        private IExtension extensionObject;
        
        [ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="version")]
        public int version
        {
            get
            {
                return this._version;
            }
            set
            {
                this._version = value;
            }
        }
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
