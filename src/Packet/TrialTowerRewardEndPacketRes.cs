/*
 * Carries the reply to the reward-end message as a protobuf-net contract: an int result code at
 * tag 1 and a nested TrialTowerFloorInfo at tag 2. Both are marked required, so the int is written
 * even when it is zero.
 */
namespace Packet {
    using System;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoBuf.ProtoContract(Name="TrialTowerRewardEndPacketRes")]
    public class TrialTowerRewardEndPacketRes : ProtoBuf.IExtensible
    {
        private int _errorCode;
        private TrialTowerFloorInfo _nextFloorInfo;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Extensible.GetExtensionObject creates the extension store only when createIfMissing is
        /// true, which lets unknown tags survive a read-then-write round trip.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// TwosComplement writes the int as a plain varint, so a negative code takes ten bytes on
        /// the wire.
        /// </summary>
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

        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="nextFloorInfo", DataFormat=ProtoBuf.DataFormat.Default)]
        public TrialTowerFloorInfo nextFloorInfo
        {
            get
            {
                return this._nextFloorInfo;
            }
            set
            {
                this._nextFloorInfo = value;
            }
        }
    }
}
