/*
 * Protobuf-net reply describing the fight state: a required error code, then three repeated lists
 * and seven optional fields. The optional fields carry DefaultValue attributes, so protobuf-net
 * omits each one while it equals its default. A reader therefore cannot tell a sent 0 or null from
 * an absent field. The lists are getter-only and are filled in place by the deserializer, and the
 * nested message types travel as length-prefixed sub-messages.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Packet
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGetFightStatePacketRes")]
    public class LeagueBattleGetFightStatePacketRes : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGetFightStatePacketRes() {}
        
        private int _errorCode;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        /// <summary>
        /// Each grid entry is a full sub-message written under tag 2; an empty list writes nothing
        /// and reads back as empty, not null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<LeagueBattleGridData> _gridDatas = new global::System.Collections.Generic.List<LeagueBattleGridData>();
        [global::ProtoBuf.ProtoMember(2, Name=@"gridDatas", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LeagueBattleGridData> gridDatas
        {
            get { return _gridDatas; }
        }
  
        private readonly global::System.Collections.Generic.List<long> _partnerId = new global::System.Collections.Generic.List<long>();
        [global::ProtoBuf.ProtoMember(3, Name=@"partnerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> partnerId
        {
            get { return _partnerId; }
        }
  
        /// <summary>
        /// Optional with default null: nothing is written while it is null, and after a read it
        /// stays null unless tag 4 was present, so callers must check it before use.
        /// </summary>
        private LeagueBattleScoreBcPacket _score;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public LeagueBattleScoreBcPacket score
        {
            get { return _score; }
            set { _score = value; }
        }
        /// <summary>
        /// Example: an actionPoint of 0 is not written, and the receiver still reads 0 because the
        /// field keeps its default when tag 5 is absent.
        /// </summary>
        private int _actionPoint;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"actionPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int actionPoint
        {
            get { return _actionPoint; }
            set { _actionPoint = value; }
        }
        /// <summary>
        /// Nothing here keeps actionPoint at or below actionPointMax; the two are independent
        /// optional integers.
        /// </summary>
        private int _actionPointMax;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"actionPointMax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int actionPointMax
        {
            get { return _actionPointMax; }
            set { _actionPointMax = value; }
        }
        /// <summary>
        /// myLeagueData and pkLeagueData share one message type and default to null, so either one
        /// may be missing from a reply.
        /// </summary>
        private LeagueBattleLeagueData _myLeagueData;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"myLeagueData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(LeagueBattleLeagueData))]
        public LeagueBattleLeagueData myLeagueData
        {
            get { return _myLeagueData; }
            set { _myLeagueData = value; }
        }
        private LeagueBattleLeagueData _pkLeagueData;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"pkLeagueData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(LeagueBattleLeagueData))]
        public LeagueBattleLeagueData pkLeagueData
        {
            get { return _pkLeagueData; }
            set { _pkLeagueData = value; }
        }
        /// <summary>
        /// Reuses the broadcast flag message as the list element, so each entry holds a flag index
        /// and a grid index under that class's tags 2 and 3.
        /// </summary>
        private readonly global::System.Collections.Generic.List<LeagueBattleFlagBcPacket> _flagDatas = new global::System.Collections.Generic.List<LeagueBattleFlagBcPacket>();
        [global::ProtoBuf.ProtoMember(9, Name=@"flagDatas", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LeagueBattleFlagBcPacket> flagDatas
        {
            get { return _flagDatas; }
        }
  
        /// <summary>
        /// Omitted on the wire when it is 0, so an absent tag 10 reads back as 0.
        /// </summary>
        private int _alreadyRecoverWpTiems;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"alreadyRecoverWpTiems", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int alreadyRecoverWpTiems
        {
            get { return _alreadyRecoverWpTiems; }
            set { _alreadyRecoverWpTiems = value; }
        }
        /// <summary>
        /// Reads back as 0 when tag 11 is missing, so a 0 here can also mean the field was never
        /// sent.
        /// </summary>
        private long _lastAddWpTime;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"lastAddWpTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long lastAddWpTime
        {
            get { return _lastAddWpTime; }
            set { _lastAddWpTime = value; }
        }

        /// <summary>
        /// Extension store for unknown tags, created only when requested.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
