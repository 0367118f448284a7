/*
 * Pairs a long daily data id at tag 1 with a nested RaidPacket at tag 2 in one protobuf-net
 * message. It has the same layout as DailyBattlePacket but carries a raid body.
 */
using ProtoBuf;

namespace Packet
{
    [ProtoContract(Name = @"DailyRaidPacket")]
    [global::System.Serializable]
    public class DailyRaidPacket : IExtensible
    {
        private long _dailyDataId;
        private RaidPacket _raidPacket;
        private IExtension extensionObject;

        public DailyRaidPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject,
                createIfMissing);
        }

        [ProtoMember(1,
            IsRequired = true,
            Name = @"dailyDataId",
            DataFormat = DataFormat.TwosComplement)]
        public long dailyDataId
        {
            get
            {
                return this._dailyDataId;
            }
            set
            {
                this._dailyDataId = value;
            }
        }

        /// <summary>
        /// The raid body is written length-prefixed under tag 2, and its inner fields follow
        /// RaidPacket's own contract. A reader must decode the bytes as DailyRaidPacket to reach
        /// them.
        /// </summary>
        [ProtoMember(2,
            IsRequired = true,
            Name = @"raidPacket",
            DataFormat = DataFormat.Default)]
        public RaidPacket raidPacket
        {
            get
            {
                return this._raidPacket;
            }
            set
            {
                this._raidPacket = value;
            }
        }
    }
}
