/*
 * Carries a required int progress and a required 64-bit finishTime, which protobuf-net writes at
 * tags 1 and 2 as two's-complement varints.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [ProtoContract(Name="RookieMissionInitPacket"), Serializable]
    public class RookieMissionInitPacket : IExtensible
    {
        private int _progress;
        private long _finishTime;
        private IExtension extensionObject;
        
        [ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="progress")]
        public int progress
        {
            get
            {
                return this._progress;
            }
            set
            {
                this._progress = value;
            }
        }
        
        /// <summary>
        /// Held as a long. This class does not state what time unit the value counts, so check the
        /// code that produces it before doing arithmetic on it.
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
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
