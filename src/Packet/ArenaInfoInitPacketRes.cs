/*
 * Sends six required fields, tags 1 to 6, one per property in declaration order. protobuf-net
 * writes every one of them even when it is zero, so a reader cannot tell an unset value from a
 * real 0. nextRefreshTime is the only long among them.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ArenaInfoInitPacketRes")]
    public class ArenaInfoInitPacketRes : global::ProtoBuf.IExtensible
    {
        private int _alreadyBuyBpCount;
        private int _continueWinTime;
        private long _nextRefreshTime;
        private int _nowRanking;
        private int _nowRankPoint;
        private int _serverArenaId;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Tag 1 uses the key 0x08, so an alreadyBuyBpCount of 2 encodes as 08 02.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"alreadyBuyBpCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int alreadyBuyBpCount
        {
            get { return _alreadyBuyBpCount; }
            set { _alreadyBuyBpCount = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"continueWinTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int continueWinTime
        {
            get { return _continueWinTime; }
            set { _continueWinTime = value; }
        }

        /// <summary>
        /// The key is (3 &lt;&lt; 3) | 0 = 0x18. As a long the field holds values past int range,
        /// and a negative one costs ten varint bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"nextRefreshTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long nextRefreshTime
        {
            get { return _nextRefreshTime; }
            set { _nextRefreshTime = value; }
        }

        /// <summary>
        /// nowRanking and nowRankPoint are separate fields under tags 4 and 5; nothing here ties
        /// one to the other.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"nowRanking", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int nowRanking
        {
            get { return _nowRanking; }
            set { _nowRanking = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"nowRankPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int nowRankPoint
        {
            get { return _nowRankPoint; }
            set { _nowRankPoint = value; }
        }

        /// <summary>
        /// Tag 6 uses the key 0x30 and is the highest tag in use. A new field needs an unused
        /// number such as 7 so that existing encodings still decode.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"serverArenaId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int serverArenaId
        {
            get { return _serverArenaId; }
            set { _serverArenaId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
