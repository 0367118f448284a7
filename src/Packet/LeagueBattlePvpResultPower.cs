/*
 * A protobuf-net message with four integer power parts: a basic total and three bonuses. Each part
 * is a required TwosComplement varint, so all four are written every time, zeros included. The
 * class does no arithmetic, so any sum of the parts is computed by the code that reads it.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name = @"LeagueBattlePvpResultPower")]
    public class LeagueBattlePvpResultPower : IExtensible
    {
        private int _totalBasic;
        private int _elementBonus;
        private int _styleKillerBonus;
        private int _floatingBonus;
        /// <summary>
        /// This holds unknown fields received from a peer. It is created lazily through
        /// GetExtensionObject and not in the constructor.
        /// </summary>
        private IExtension extensionObject;

        public LeagueBattlePvpResultPower()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true, Name = @"totalBasic", DataFormat = DataFormat.TwosComplement)]
        public int totalBasic
        {
            get
            {
                return this._totalBasic;
            }
            set
            {
                this._totalBasic = value;
            }
        }

        [ProtoMember(2, IsRequired = true, Name = @"elementBonus", DataFormat = DataFormat.TwosComplement)]
        public int elementBonus
        {
            get
            {
                return this._elementBonus;
            }
            set
            {
                this._elementBonus = value;
            }
        }

        [ProtoMember(3, IsRequired = true, Name = @"styleKillerBonus", DataFormat = DataFormat.TwosComplement)]
        public int styleKillerBonus
        {
            get
            {
                return this._styleKillerBonus;
            }
            set
            {
                this._styleKillerBonus = value;
            }
        }

        /// <summary>
        /// An int bonus may be negative. Because TwosComplement does not zigzag-encode, a negative
        /// value is written as a ten-byte varint.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"floatingBonus", DataFormat = DataFormat.TwosComplement)]
        public int floatingBonus
        {
            get
            {
                return this._floatingBonus;
            }
            set
            {
                this._floatingBonus = value;
            }
        }
    }
}
