/*
 * Replies to the VIP reward purchase with a required int result code at tag 1 and a required
 * Acquisition named getReward at tag 2.
 */
namespace Packet {
    using System;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoBuf.ProtoContract(Name="VipBuyRewardPacketRes")]
    public class VipBuyRewardPacketRes : ProtoBuf.IExtensible
    {
        private int _errorCode;
        private Acquisition _getReward;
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
        /// This nested message is encoded length-delimited under DataFormat.Default. It is required
        /// and carries no null default, the same shape as items in UseItemPacketRes.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="getReward", DataFormat=ProtoBuf.DataFormat.Default)]
        public Acquisition getReward
        {
            get
            {
                return this._getReward;
            }
            set
            {
                this._getReward = value;
            }
        }
    }
}
