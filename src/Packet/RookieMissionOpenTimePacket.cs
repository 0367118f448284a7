/*
 * Message with a single required int progress at tag 1, written even when the value is zero. Its
 * extension object keeps unrecognised fields so they survive a decode and re-encode.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [ProtoContract(Name="RookieMissionOpenTimePacket"), Serializable]
    public class RookieMissionOpenTimePacket : IExtensible
    {
        private int _progress;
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
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
