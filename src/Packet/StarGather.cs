/*
 * Message that pairs a required int startCount with a required int state at tags 1 and 2, both
 * written by protobuf-net even when zero.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [Serializable, ProtoContract(Name="StarGather")]
    public class StarGather : IExtensible
    {
        private int _startCount;
        private int _state;
        private IExtension extensionObject;
        
        [ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="startCount")]
        public int startCount
        {
            get
            {
                return this._startCount;
            }
            set
            {
                this._startCount = value;
            }
        }
        
        /// <summary>
        /// A bare int with no enum in this class, so the valid values are defined only by the code
        /// that sets and reads it.
        /// </summary>
        [ProtoMember(2, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="state")]
        public int state
        {
            get
            {
                return this._state;
            }
            set
            {
                this._state = value;
            }
        }
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
