/*
 * Response with a required errorCode at tag 1 and a required Acquisition sub-message, rewardItem,
 * at tag 2.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [Serializable, ProtoContract(Name="SerialLoginRewardPacketRes")]
    public class SerialLoginRewardPacketRes : IExtensible
    {
        private int _errorCode;
        private Acquisition _rewardItem;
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
        /// Required and written as a length-prefixed sub-message, yet the backing field starts as
        /// null. Unlike the optional members of SummonPartnerPacketRes, it has no
        /// DefaultValue(null) attribute.
        /// </summary>
        [ProtoMember(2, IsRequired=true, DataFormat=DataFormat.Default, Name="rewardItem")]
        public Acquisition rewardItem
        {
            get
            {
                return this._rewardItem;
            }
            set
            {
                this._rewardItem = value;
            }
        }
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
