/*
 * Pairs a long daily data id at tag 1 with a nested BattlePacket at tag 2 in one protobuf-net
 * message. Both members are required, and unknown tags are kept in the extension object.
 */
using ProtoBuf;

namespace Packet
{
    [global::ProtoBuf.ProtoContract(Name = @"DailyBattlePacket")]
    [global::System.Serializable]
    public class DailyBattlePacket : global::ProtoBuf.IExtensible
    {
        public DailyBattlePacket() { }

        private long _dailyDataId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"dailyDataId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long dailyDataId
        {
            get { return _dailyDataId; }
            set { _dailyDataId = value; }
        }

        /// <summary>
        /// Written as a length-prefixed nested message. The setter stores the reference it is
        /// given, so changes made to that BattlePacket later show up when this packet is
        /// serialized.
        /// </summary>
        private BattlePacket _battlePacket;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"battlePacket", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public BattlePacket battlePacket
        {
            get { return _battlePacket; }
            set { _battlePacket = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
