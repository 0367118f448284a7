/*
 * A protobuf-net message bundling three optional nested messages (HolyTreasure, Treasure, Friend),
 * a required int partnerPower and a repeated list of Partner messages. The nested objects start
 * null and are written only when set, so a message may carry any subset of them. partnerPower is
 * always written, and playerTeam adds one entry per element. Field numbers 1 to 5 follow the
 * alphabetical order of the properties, and the numbers alone identify each value on the wire.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetPlayerTeamInfoPacketRes")]
    public class GetPlayerTeamInfoPacketRes : global::ProtoBuf.IExtensible
    {
        private global::Packet.HolyTreasure _leaderHolyTreasure = null;
        private global::Packet.Treasure _leaderTreasure = null;
        private int _partnerPower;
        private global::Packet.Friend _playerInfo = null;
        /// <summary>
        /// The list is readonly and created with the object, so playerTeam is never null; an empty
        /// team writes nothing and reads back as an empty list.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.Partner> _playerTeam = new global::System.Collections.Generic.List<global::Packet.Partner>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"leaderHolyTreasure", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.HolyTreasure leaderHolyTreasure
        {
            get { return _leaderHolyTreasure; }
            set { _leaderHolyTreasure = value; }
        }

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"leaderTreasure", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Treasure leaderTreasure
        {
            get { return _leaderTreasure; }
            set { _leaderTreasure = value; }
        }

        /// <summary>
        /// Because it is required, partnerPower is sent even when 0, unlike the three nested
        /// fields, which drop out of the payload when null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"partnerPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int partnerPower
        {
            get { return _partnerPower; }
            set { _partnerPower = value; }
        }

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"playerInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Friend playerInfo
        {
            get { return _playerInfo; }
            set { _playerInfo = value; }
        }

        [global::ProtoBuf.ProtoMember(5, Name = @"playerTeam", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.Partner> playerTeam
        {
            get { return _playerTeam; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
