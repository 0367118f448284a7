/*
 * Describes one member as a nested protobuf-net message, used by CobattleJoinRoomPacketRes.members
 * and by CobattlePlayerJoinPacketBc.newMember. Four fields are required ints or a bool and are
 * always written. nickname and partnerInfo are optional and are left off the wire when they equal
 * their declared defaults.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CobattleMember")]
    public class CobattleMember : global::ProtoBuf.IExtensible
    {
        private int _index;
        /// <summary>
        /// Under TwosComplement the bool is encoded as a varint of 0 or 1.
        /// </summary>
        private bool _isReady;
        /// <summary>
        /// Initialized to the same value as its DefaultValue attribute. A nickname equal to that
        /// default is not sent, and a missing tag 3 leaves this initial value in place.
        /// </summary>
        private string _nickname = "";
        /// <summary>
        /// Null until assigned. While it is null, tag 4 is left out, so a receiver must check for
        /// null before reading it.
        /// </summary>
        private global::Packet.RivalPartnerInfo _partnerInfo = null;
        private int _playerLv;
        private int _vipLv;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"isReady", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public bool isReady
        {
            get { return _isReady; }
            set { _isReady = value; }
        }

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }

        /// <summary>
        /// DefaultValue(null) keeps the declared default in step with the field initializer. If one
        /// is changed without the other, the sender skips a value that the receiver will not
        /// restore.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"partnerInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.RivalPartnerInfo partnerInfo
        {
            get { return _partnerInfo; }
            set { _partnerInfo = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"playerLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerLv
        {
            get { return _playerLv; }
            set { _playerLv = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"vipLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int vipLv
        {
            get { return _vipLv; }
            set { _vipLv = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
