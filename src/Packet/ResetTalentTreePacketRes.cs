/*
 * Response that holds only a required int errorCode at tag 1, serialized by protobuf-net.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [Serializable, ProtoContract(Name="ResetTalentTreePacketRes")]
    public class ResetTalentTreePacketRes : IExtensible
    {
        private int _errorCode;
        private IExtension extensionObject;
        
        [ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="errorCode")]
        public int errorCode
        {
            get
            {
                return this._errorCode;
            }
            set
            {
                this._errorCode = value;
            }
        }
        
        /// <summary>
        /// Gives protobuf-net the holder for fields not declared here, and creates it on demand
        /// only when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
