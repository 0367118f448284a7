/*
 * Describes one chat participant: two optional strings, inviteCode and nickname, and four required
 * numbers, isOnline, leaderPartnerId, lv and playerId. It appears as ChatMessage.speaker and as
 * the entries of the blacklist and search player lists.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChatMember")]
    public class ChatMember : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Both string fields start as "" and carry DefaultValue(""), so protobuf-net skips them
        /// when they are empty or null. A receiver that sees no tag keeps "", never null.
        /// </summary>
        private string _inviteCode = "";
        /// <summary>
        /// isOnline is an int rather than a bool, so any value, not just 0 or 1, can be sent and
        /// read back.
        /// </summary>
        private int _isOnline;
        /// <summary>
        /// A long on tag 3. Every required number in this class is written even when it is zero.
        /// </summary>
        private long _leaderPartnerId;
        private int _lv;
        private string _nickname = "";
        private int _playerId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"inviteCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string inviteCode
        {
            get { return _inviteCode; }
            set { _inviteCode = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"isOnline", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int isOnline
        {
            get { return _isOnline; }
            set { _isOnline = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"leaderPartnerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long leaderPartnerId
        {
            get { return _leaderPartnerId; }
            set { _leaderPartnerId = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"lv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int lv
        {
            get { return _lv; }
            set { _lv = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"playerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerId
        {
            get { return _playerId; }
            set { _playerId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
