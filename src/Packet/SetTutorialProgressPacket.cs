/*
 * Request that carries one required int progressId at tag 1. protobuf-net writes it as a varint
 * even when the value is zero.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [ProtoContract(Name="SetTutorialProgressPacket"), Serializable]
    public class SetTutorialProgressPacket : IExtensible
    {
        private int _progressId;
        private IExtension extensionObject;
        
        /// <summary>
        /// A plain signed int with no check in this class, so any value, including a negative one,
        /// is sent as given.
        /// </summary>
        [ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="progressId")]
        public int progressId
        {
            get
            {
                return this._progressId;
            }
            set
            {
                this._progressId = value;
            }
        }
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
