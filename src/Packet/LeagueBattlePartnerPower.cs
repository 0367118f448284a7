/*
 * A protobuf-net message that pairs a 64-bit partner id (field 1) with a 32-bit power value (field
 * 2). Both fields are required, so a zero is still written on the wire rather than left implied.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name = @"LeagueBattlePartnerPower")]
    public class LeagueBattlePartnerPower : IExtensible
    {
        private long _partnerId;
        private int _partnerPower;
        private IExtension extensionObject;

        public LeagueBattlePartnerPower()
        {
        }

        /// <summary>
        /// Returns the stored extension and creates it only when createIfMissing is true. If
        /// createIfMissing is false and nothing is stored yet, it returns null.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true, Name = @"partnerId", DataFormat = DataFormat.TwosComplement)]
        public long partnerId
        {
            get
            {
                return this._partnerId;
            }
            set
            {
                this._partnerId = value;
            }
        }

        [ProtoMember(2, IsRequired = true, Name = @"partnerPower", DataFormat = DataFormat.TwosComplement)]
        public int partnerPower
        {
            get
            {
                return this._partnerPower;
            }
            set
            {
                this._partnerPower = value;
            }
        }
    }
}
