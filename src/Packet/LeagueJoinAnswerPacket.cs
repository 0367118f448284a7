/*
 * Pairs an integer answer with a player id, both required, so each is written even when zero.
 * Protobuf encodes them as plain varints under tags 1 and 2.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueJoinAnswerPacket")]
    public class LeagueJoinAnswerPacket : global::ProtoBuf.IExtensible
    {
        private int _answer;
        private int _playerId;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// TwosComplement means a negative answer is sent as a ten-byte varint rather than a zigzag
        /// value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"answer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int answer
        {
            get { return _answer; }
            set { _answer = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"playerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerId
        {
            get { return _playerId; }
            set { _playerId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
