/*
 * Request that names an equipment by equipmentSid and a slot by holeIndex. Both are required int
 * values under tags 1 and 2.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [Serializable, ProtoContract(Name="RemoveGemPacket")]
    public class RemoveGemPacket : IExtensible
    {
        private int _equipmentSid;
        private int _holeIndex;
        private IExtension extensionObject;
        
        [ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="equipmentSid")]
        public int equipmentSid
        {
            get
            {
                return this._equipmentSid;
            }
            set
            {
                this._equipmentSid = value;
            }
        }
        
        [ProtoMember(2, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="holeIndex")]
        public int holeIndex
        {
            get
            {
                return this._holeIndex;
            }
            set
            {
                this._holeIndex = value;
            }
        }
        
        /// <summary>
        /// Returns the store for fields this class does not declare and creates it on first use
        /// only when createIfMissing is true. If nothing is stored and createIfMissing is false, it
        /// returns null, so callers need to check the result.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
