/*
 * Carries the search-start reply: a required int result code at tag 1 and a required 64-bit
 * rewardTime at tag 2. Both are always written, even when they hold zero.
 */
namespace Packet {
    using System;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoBuf.ProtoContract(Name="TrialTowerStartSearchPacketRes")]
    public class TrialTowerStartSearchPacketRes : ProtoBuf.IExtensible
    {
        private int _errorCode;
        private long _rewardTime;
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoBuf.ProtoMember(1, IsRequired=true, Name="errorCode", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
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
        /// The value passes through untouched. This class applies no unit or clock conversion, so
        /// readers must interpret the raw long the same way the producer encoded it.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="rewardTime", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public long rewardTime
        {
            get
            {
                return this._rewardTime;
            }
            set
            {
                this._rewardTime = value;
            }
        }
    }
}
