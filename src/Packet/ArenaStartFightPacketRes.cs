/*
 * Returns a required errorCode, a required 64-bit nextAddBPTime and two optional nested messages:
 * a Pack under tag 3 and a RivalPartnerInfo under tag 4. protobuf-net writes the nested messages
 * only when they are non-null.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ArenaStartFightPacketRes")]
    public class ArenaStartFightPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        private long _nextAddBPTime;
        private global::Packet.Pack _nowBP = null;
        private global::Packet.RivalPartnerInfo _rivalPartnerInfo = null;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// A long passed through unchanged; a negative value would cost ten varint bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"nextAddBPTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long nextAddBPTime
        {
            get { return _nextAddBPTime; }
            set { _nextAddBPTime = value; }
        }

        /// <summary>
        /// Null by default. It is omitted from the wire when null and stays null after reading a
        /// message with no tag 3.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"nowBP", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Pack nowBP
        {
            get { return _nowBP; }
            set { _nowBP = value; }
        }

        /// <summary>
        /// The key is (4 &lt;&lt; 3) | 2 = 0x22, followed by the nested length. It is null whenever
        /// tag 4 was absent, so readers get null rather than an empty object.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"rivalPartnerInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.RivalPartnerInfo rivalPartnerInfo
        {
            get { return _rivalPartnerInfo; }
            set { _rivalPartnerInfo = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
