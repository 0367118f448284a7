/*
 * Returns five fields: four required varints and one optional nested Acquisition under tag 2.
 * protobuf-net writes the required values even when they are zero and writes getReword only when
 * it is set, so a reader sees null for getReword when tag 2 was absent.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ArenaEndFightPacketRes")]
    public class ArenaEndFightPacketRes : global::ProtoBuf.IExtensible
    {
        private int _continueWinTime;
        private global::Packet.Acquisition _getReword = null;
        private long _nextRefreshTime;
        private int _nowRankPoint;
        private int _winCount;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"continueWinTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int continueWinTime
        {
            get { return _continueWinTime; }
            set { _continueWinTime = value; }
        }

        /// <summary>
        /// Null by default and omitted from the wire when null; reading a message without tag 2
        /// keeps the null initializer.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"getReword", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Acquisition getReword
        {
            get { return _getReword; }
            set { _getReword = value; }
        }

        /// <summary>
        /// A long, unlike the int counters beside it, so values beyond int range fit. It is written
        /// as a plain varint under the key (3 &lt;&lt; 3) | 0 = 0x18.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"nextRefreshTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long nextRefreshTime
        {
            get { return _nextRefreshTime; }
            set { _nextRefreshTime = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"nowRankPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int nowRankPoint
        {
            get { return _nowRankPoint; }
            set { _nowRankPoint = value; }
        }

        /// <summary>
        /// The key for tag 5 is (5 &lt;&lt; 3) | 0 = 0x28, so a winCount of 0 still goes out as 28
        /// 00 because the field is required.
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
