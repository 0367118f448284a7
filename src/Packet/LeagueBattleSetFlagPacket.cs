/*
 * A protobuf-net request carrying two required ints, flagIndex in field 1 and gridIndex in field
 * 2, both of which are always written, even at 0. The class enforces no rule that ties the two
 * values together.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name = @"LeagueBattleSetFlagPacket")]
    public class LeagueBattleSetFlagPacket : IExtensible
    {
        private int _flagIndex;
        private int _gridIndex;
        /// <summary>
        /// This holds any fields beyond the two declared ones and is created lazily through
        /// GetExtensionObject.
        /// </summary>
        private IExtension extensionObject;

        public LeagueBattleSetFlagPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true, Name = @"flagIndex", DataFormat = DataFormat.TwosComplement)]
        public int flagIndex
        {
            get
            {
                return this._flagIndex;
            }
            set
            {
                this._flagIndex = value;
            }
        }

        [ProtoMember(2, IsRequired = true, Name = @"gridIndex", DataFormat = DataFormat.TwosComplement)]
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
