/*
 * Request that carries a single required 64-bit missionListId at tag 1.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [Serializable, ProtoContract(Name="ResetProgressPacket")]
    public class ResetProgressPacket : IExtensible
    {
        private long _missionListId;
        private IExtension extensionObject;
        
        /// <summary>
        /// Declared as long rather than int, so the varint holds the full 64-bit range and ids
        /// above int.MaxValue pass through unchanged.
        /// </summary>
        [ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="missionListId")]
        public long missionListId
        {
            get
            {
                return this._missionListId;
            }
            set
            {
                this._missionListId = value;
            }
        }
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
