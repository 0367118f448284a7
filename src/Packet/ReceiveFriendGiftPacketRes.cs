/*
 * Uses the same single-field layout as the other errorCode-only messages: errorCode at tag 1,
 * encoded as a varint and always written. Both sides must keep tag 1 for this member.
 */
using ProtoBuf;
using System;
namespace Packet
{
    /// <summary>
    /// Reply carrying only a required result code for taking a friend's gift.
    /// </summary>
    [Serializable, ProtoContract(Name="ReceiveFriendGiftPacketRes")]
    public class ReceiveFriendGiftPacketRes : IExtensible
    {
        private int _errorCode;
        private IExtension extensionObject;
        
        /// <summary>
        /// Negative codes are accepted, but each one costs ten bytes as a two's-complement varint,
        /// while 0 to 127 costs one byte.
        /// </summary>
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
        /// extensionObject starts null and is allocated only when protobuf-net passes
        /// createIfMissing as true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
