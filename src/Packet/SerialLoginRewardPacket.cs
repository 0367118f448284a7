/*
 * Request that carries two required ints, monthIndex and rewardIndex, at tags 1 and 2.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [Serializable, ProtoContract(Name="SerialLoginRewardPacket")]
    public class SerialLoginRewardPacket : IExtensible
    {
        private int _monthIndex;
        private int _rewardIndex;
        private IExtension extensionObject;
        
        /// <summary>
        /// Both indexes are plain signed ints with no range check in this class. Their bounds, and
        /// whether counting starts at zero, are left to the code that reads them.
        /// </summary>
        [ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="monthIndex")]
        public int monthIndex
        {
            get
            {
                return this._monthIndex;
            }
            set
            {
                this._monthIndex = value;
            }
        }
        
        [ProtoMember(2, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="rewardIndex")]
        public int rewardIndex
        {
            get
            {
                return this._rewardIndex;
            }
            set
            {
                this._rewardIndex = value;
            }
        }
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
