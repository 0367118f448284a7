/*
 * Protobuf-net message describing one applicant with six required fields: level, nickname, VIP
 * level, partner id, partner power and player id, each written on every serialization.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Packet
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueApplicantInfo")]
    public class LeagueApplicantInfo : global::ProtoBuf.IExtensible
    {
        public LeagueApplicantInfo() {}
        
        private int _lv;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"lv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int lv
        {
            get { return _lv; }
            set { _lv = value; }
        }
        /// <summary>
        /// A string under DataFormat.Default is written as length-prefixed UTF-8 bytes.
        /// </summary>
        private string _nickname;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }
        private int _vipLv;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"vipLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int vipLv
        {
            get { return _vipLv; }
            set { _vipLv = value; }
        }
        /// <summary>
        /// partnerId is 64-bit while playerId below is 32-bit, so copying a value from this field
        /// into that one needs an explicit cast and can truncate.
        /// </summary>
        private long _partnerId;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"partnerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long partnerId
        {
            get { return _partnerId; }
            set { _partnerId = value; }
        }
        private int _partnerPower;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"partnerPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int partnerPower
        {
            get { return _partnerPower; }
            set { _partnerPower = value; }
        }
        /// <summary>
        /// Field 6: the tag number fixes the wire identity, so the C# property can be renamed
        /// without affecting peers as long as the number stays.
        /// </summary>
        private int _playerId;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"playerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerId
        {
            get { return _playerId; }
            set { _playerId = value; }
        }

        /// <summary>
        /// Holds fields with unrecognized tags across round trips, created only when asked for.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
