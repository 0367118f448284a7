/*
 * Describes a ranking with four repeated lists and two required ints. leaderHolyTreasure, leaderId
 * and leaderTreasure hold longs, playerName holds strings, and the required ints are systemId and
 * type. The lists are independent on the wire and nothing here ties their lengths together, so
 * code that matches entries by position must check that the counts agree.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RankingData")]
    public class RankingData : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// All four lists are readonly and created up front. A message missing one of these tags
        /// leaves that list empty, never null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _leaderHolyTreasure = new global::System.Collections.Generic.List<long>();
        private readonly global::System.Collections.Generic.List<long> _leaderId = new global::System.Collections.Generic.List<long>();
        private readonly global::System.Collections.Generic.List<long> _leaderTreasure = new global::System.Collections.Generic.List<long>();
        private readonly global::System.Collections.Generic.List<string> _playerName = new global::System.Collections.Generic.List<string>();
        private int _systemId;
        private int _type;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// The list is not packed, so each long is written with its own tag-1 key. A list of three
        /// values costs three keys plus three varints.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"leaderHolyTreasure", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> leaderHolyTreasure
        {
            get { return _leaderHolyTreasure; }
        }

        [global::ProtoBuf.ProtoMember(2, Name = @"leaderId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> leaderId
        {
            get { return _leaderId; }
        }

        [global::ProtoBuf.ProtoMember(3, Name = @"leaderTreasure", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> leaderTreasure
        {
            get { return _leaderTreasure; }
        }

        /// <summary>
        /// Each string goes out as its own length-prefixed UTF-8 entry under tag 4, in list order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name = @"playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> playerName
        {
            get { return _playerName; }
        }

        /// <summary>
        /// Both required ints are written even when they are 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"systemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int systemId
        {
            get { return _systemId; }
            set { _systemId = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Created only on demand, this holds fields with unknown tags so they are written back out
        /// unchanged.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
