/*
 * Builds a battle request from a required int jumpId at field 2 and two repeated lists of long
 * ids, buffIds at field 1 and partnerIds at field 3.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"InfiniteBattlePacket")]
    public class InfiniteBattlePacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Both id lists are read-only references filled in place; callers add ids with Add rather
        /// than assigning a new list.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _buffIds = new global::System.Collections.Generic.List<long>();
        private int _jumpId;
        private readonly global::System.Collections.Generic.List<long> _partnerIds = new global::System.Collections.Generic.List<long>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"buffIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> buffIds
        {
            get { return _buffIds; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"jumpId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int jumpId
        {
            get { return _jumpId; }
            set { _jumpId = value; }
        }

        /// <summary>
        /// Unpacked repeated varints: three partner ids cost three tags plus three varints, and an
        /// empty list adds nothing to the message.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"partnerIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> partnerIds
        {
            get { return _partnerIds; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
