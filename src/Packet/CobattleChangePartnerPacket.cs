/*
 * Names a partnerId and a roomId. Both are required varints and are written even when zero.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CobattleChangePartnerPacket")]
    public class CobattleChangePartnerPacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// partnerId is a long while roomId is an int, so moving a partnerId into an int needs an
        /// explicit cast. ChatMember.leaderPartnerId is also a long.
        /// </summary>
        private long _partnerId;
        private int _roomId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"partnerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long partnerId
        {
            get { return _partnerId; }
            set { _partnerId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int roomId
        {
            get { return _roomId; }
            set { _roomId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
