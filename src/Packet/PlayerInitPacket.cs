/*
 * Sends a player's starting state in one message: counters, ids, level, experience, timestamps,
 * name and invite code under tags 1 to 15. Every number and the bool are required and always
 * written, while the two strings are dropped when they equal their default. Tags are assigned in
 * alphabetical order of the field names rather than by meaning, and peers match fields by number,
 * so a new field needs a fresh tag instead of renumbering the others. All tags are 15 or lower, so
 * every field key fits in one byte.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerInitPacket")]
    public class PlayerInitPacket : global::ProtoBuf.IExtensible
    {
        private int _buyApTime;
        private int _buyMoneyTime;
        private int _deleteFriendCount;
        private string _inviteCode = "";
        /// <summary>
        /// A required bool is sent as varint 0 or 1, so false still costs two bytes: the key 0x28
        /// (tag 5, varint) and 0x00.
        /// </summary>
        private bool _isNewAccount;
        /// <summary>
        /// lastAddApTime and nextAddBpTime are longs, unlike the int counters around them, so they
        /// can hold 64-bit values.
        /// </summary>
        private long _lastAddApTime;
        private int _leaderPartnerId;
        private int _maxFriendLimit;
        private long _nextAddBpTime;
        private int _playerExp;
        private int _playerId;
        private int _playerLv;
        private string _playerName = "";
        private int _sendGiftCount;
        private int _vipLv;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// The key byte for tag 1 as a varint is 0x08, so a value of 1 is written as 0x08 0x01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"buyApTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int buyApTime
        {
            get { return _buyApTime; }
            set { _buyApTime = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"buyMoneyTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int buyMoneyTime
        {
            get { return _buyMoneyTime; }
            set { _buyMoneyTime = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"deleteFriendCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int deleteFriendCount
        {
            get { return _deleteFriendCount; }
            set { _deleteFriendCount = value; }
        }

        /// <summary>
        /// Optional with a default, so an unchanged invite code adds nothing to the message; when
        /// it is written, its key is 0x22 (tag 4, length-delimited).
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"inviteCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string inviteCode
        {
            get { return _inviteCode; }
            set { _inviteCode = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"isNewAccount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public bool isNewAccount
        {
            get { return _isNewAccount; }
            set { _isNewAccount = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"lastAddApTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long lastAddApTime
        {
            get { return _lastAddApTime; }
            set { _lastAddApTime = value; }
        }

        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"leaderPartnerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int leaderPartnerId
        {
            get { return _leaderPartnerId; }
            set { _leaderPartnerId = value; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"maxFriendLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int maxFriendLimit
        {
            get { return _maxFriendLimit; }
            set { _maxFriendLimit = value; }
        }

        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"nextAddBpTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long nextAddBpTime
        {
            get { return _nextAddBpTime; }
            set { _nextAddBpTime = value; }
        }

        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"playerExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerExp
        {
            get { return _playerExp; }
            set { _playerExp = value; }
        }

        /// <summary>
        /// Readers match fields by tag, so the order in which playerExp, playerId and playerLv
        /// arrive does not affect which property each value lands in.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name = @"playerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerId
        {
            get { return _playerId; }
            set { _playerId = value; }
        }

        [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name = @"playerLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerLv
        {
            get { return _playerLv; }
            set { _playerLv = value; }
        }

        /// <summary>
        /// Tag 13 length-delimited gives the key 0x6A, so a name of n UTF-8 bytes, with n under
        /// 128, costs n + 2 bytes on the wire.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string playerName
        {
            get { return _playerName; }
            set { _playerName = value; }
        }

        [global::ProtoBuf.ProtoMember(14, IsRequired = true, Name = @"sendGiftCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int sendGiftCount
        {
            get { return _sendGiftCount; }
            set { _sendGiftCount = value; }
        }

        /// <summary>
        /// vipLv uses tag 15, the last tag whose key fits in one byte: (15 &lt;&lt; 3) | 0 is 120,
        /// or 0x78, while tag 16 would need a two-byte key.
        /// </summary>
        [global::ProtoBuf.ProtoMember(15, IsRequired = true, Name = @"vipLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int vipLv
        {
            get { return _vipLv; }
            set { _vipLv = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
