/*
 * Protobuf-net message with four required numeric fields: three 64-bit ids and one 32-bit star
 * value, each written on every serialization, zeros included.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Packet
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeaderPartnerDisplay")]
    public class LeaderPartnerDisplay : global::ProtoBuf.IExtensible
    {
        public LeaderPartnerDisplay() {}
        
        /// <summary>
        /// TwosComplement stores the long as a plain varint, so a negative id costs ten bytes while
        /// small positive ones stay short.
        /// </summary>
        private long _leaderId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"leaderId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long leaderId
        {
            get { return _leaderId; }
            set { _leaderId = value; }
        }
        private int _leaderStar;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"leaderStar", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int leaderStar
        {
            get { return _leaderStar; }
            set { _leaderStar = value; }
        }
        private long _treasureId;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"treasureId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long treasureId
        {
            get { return _treasureId; }
            set { _treasureId = value; }
        }
        /// <summary>
        /// Tag 4: the wire keys on this number, so reordering the properties does no harm, but
        /// renumbering breaks compatibility with peers.
        /// </summary>
        private long _holyTreasureId;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"holyTreasureId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long holyTreasureId
        {
            get { return _holyTreasureId; }
            set { _holyTreasureId = value; }
        }

        /// <summary>
        /// Created on demand to hold unknown fields, which are kept across a read and a rewrite.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
