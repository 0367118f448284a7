/*
 * Response that returns an errorCode, a 64-bit finishTime and an int newProgress. All three are
 * required, so protobuf-net writes every one of the three tags in every encoding, whatever the
 * values.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [ProtoContract(Name="RookieMissionOpenTimePacketRes"), Serializable]
    public class RookieMissionOpenTimePacketRes : IExtensible
    {
        private int _errorCode;
        private long _finishTime;
        private int _newProgress;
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
        /// Kept as long, like finishTime in RookieMissionInitPacket, while the progress values in
        /// both messages stay int.
        /// </summary>
        [ProtoMember(2, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="finishTime")]
        public long finishTime
        {
            get
            {
                return this._finishTime;
            }
            set
            {
                this._finishTime = value;
            }
        }
        
        /// <summary>
        /// Uses tag 3. A decoder whose class declares only tags 1 and 2 but implements IExtensible
        /// keeps this value in its extension object instead of dropping it.
        /// </summary>
        [ProtoMember(3, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="newProgress")]
        public int newProgress
        {
            get
            {
                return this._newProgress;
            }
            set
            {
                this._newProgress = value;
            }
        }
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
