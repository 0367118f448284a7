/*
 * Returns errorCode, continueWinTime, loseCount and winCount as required varints, plus an optional
 * nested ChartsPlayerInfo. Tags follow the declaration order of the properties, so errorCode sits
 * at tag 2 here, not at tag 1 as in the other responses.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ArenaGetPlayerInfoPacketRes")]
    public class ArenaGetPlayerInfoPacketRes : global::ProtoBuf.IExtensible
    {
        private int _continueWinTime;
        private int _errorCode;
        private int _loseCount;
        private global::Packet.ChartsPlayerInfo _playerBasicInfo = null;
        private int _winCount;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Tag 1 here is continueWinTime. Changing any tag number breaks decoding against the peer,
        /// because protobuf matches fields by number, not by name.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"continueWinTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int continueWinTime
        {
            get { return _continueWinTime; }
            set { _continueWinTime = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"loseCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int loseCount
        {
            get { return _loseCount; }
            set { _loseCount = value; }
        }

        /// <summary>
        /// Null unless set. protobuf-net leaves tag 4 out when it is null, and reading a message
        /// without that tag keeps the null initializer.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"playerBasicInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.ChartsPlayerInfo playerBasicInfo
        {
            get { return _playerBasicInfo; }
            set { _playerBasicInfo = value; }
        }

        /// <summary>
        /// winCount and loseCount are independent fields; nothing here keeps them consistent with
        /// each other or with continueWinTime.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"winCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int winCount
        {
            get { return _winCount; }
            set { _winCount = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
