/*
 * A protobuf-net request that names one grid cell by its int index in field 1. The index is
 * required and always written, so index 0 is sent explicitly rather than implied by a missing
 * field.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name = @"LeagueBattleRefreshGridStatePacket")]
    public class LeagueBattleRefreshGridStatePacket : IExtensible
    {
        private int _gridIndex;
        private IExtension extensionObject;

        public LeagueBattleRefreshGridStatePacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// There is no bounds check, so any int, including a negative one, passes through
        /// unchanged.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"gridIndex", DataFormat = DataFormat.TwosComplement)]
        public int gridIndex
        {
            get
            {
                return this._gridIndex;
            }
            set
            {
                this._gridIndex = value;
            }
        }
    }
}
