/*
 * Per-player record with id, leaderId, nickname, playerLv, power, rank, rankPoint,
 * leaderHolyTreasure, leaderTreasure and four repeated partner lists. The scalar fields are
 * required and always written. nickname is optional with an empty-string default, and each list is
 * a readonly collection that protobuf-net fills through its getter. Tags follow declaration order
 * from 1 to 13, with the four lists at tags 4 to 7.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChartsPlayerInfo")]
    public class ChartsPlayerInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This id is a 32-bit int, while leaderId and the two treasure fields are longs.
        /// </summary>
        private int _id;
        private long _leaderId;
        /// <summary>
        /// Starts as an empty string, not null. With the matching DefaultValue attribute,
        /// protobuf-net skips writing it while it equals the empty string, so an empty nickname and
        /// an absent one read back the same.
        /// </summary>
        private string _nickname = "";
        /// <summary>
        /// The four partner lists are separate collections, and nothing in this class keeps their
        /// lengths equal, so code that pairs entries by index has to check each count first.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _partnerId = new global::System.Collections.Generic.List<long>();
        private readonly global::System.Collections.Generic.List<int> _partnerlv = new global::System.Collections.Generic.List<int>();
        private readonly global::System.Collections.Generic.List<int> _partnerPower = new global::System.Collections.Generic.List<int>();
        private readonly global::System.Collections.Generic.List<int> _partnerStarRank = new global::System.Collections.Generic.List<int>();
        private int _playerLv;
        private int _power;
        private int _rank;
        private int _rankPoint;
        private long _leaderHolyTreasure;
        private long _leaderTreasure;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"leaderId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long leaderId
        {
            get { return _leaderId; }
            set { _leaderId = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }

        /// <summary>
        /// Because the list is not packed, each element is written with its own tag 4 key, so a
        /// five-entry list costs five keys plus five varints.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name = @"partnerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> partnerId
        {
            get { return _partnerId; }
        }

        [global::ProtoBuf.ProtoMember(5, Name = @"partnerlv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> partnerlv
        {
            get { return _partnerlv; }
        }

        [global::ProtoBuf.ProtoMember(6, Name = @"partnerPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> partnerPower
        {
            get { return _partnerPower; }
        }

        [global::ProtoBuf.ProtoMember(7, Name = @"partnerStarRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> partnerStarRank
        {
            get { return _partnerStarRank; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"playerLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerLv
        {
            get { return _playerLv; }
            set { _playerLv = value; }
        }

        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int power
        {
            get { return _power; }
            set { _power = value; }
        }

        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int rank
        {
            get { return _rank; }
            set { _rank = value; }
        }

        [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name = @"rankPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int rankPoint
        {
            get { return _rankPoint; }
            set { _rankPoint = value; }
        }

        /// <summary>
        /// Both leader treasure fields are required longs, written as varints even when zero; a
        /// negative value takes ten bytes under TwosComplement.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name = @"leaderHolyTreasure", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long leaderHolyTreasure
        {
            get { return _leaderHolyTreasure; }
            set { _leaderHolyTreasure = value; }
        }

        [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name = @"leaderTreasure", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long leaderTreasure
        {
            get { return _leaderTreasure; }
            set { _leaderTreasure = value; }
        }

        /// <summary>
        /// Unknown tags, such as any numbered above 13, are held here, so deserializing and
        /// reserializing does not drop them.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
