/*
 * Answers a battle result with a repeated list of InfiniteCard messages, a required float ratio,
 * an optional Pack reward and a required errorCode, at fields 1 to 4.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"InfiniteBattleResultPacketRes")]
    public class InfiniteBattleResultPacketRes : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<global::Packet.InfiniteCard> _cards = new global::System.Collections.Generic.List<global::Packet.InfiniteCard>();
        /// <summary>
        /// A float, unlike the int ratio inside each InfiniteCard, so the two cannot be compared
        /// without conversion.
        /// </summary>
        private float _ratio;
        private global::Packet.Pack _reward = null;
        private int _errorCode;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"cards", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.InfiniteCard> cards
        {
            get { return _cards; }
        }

        /// <summary>
        /// FixedSize writes the float as four little-endian bytes after its tag, the standard
        /// protobuf encoding for a 32-bit float.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ratio", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float ratio
        {
            get { return _ratio; }
            set { _ratio = value; }
        }

        /// <summary>
        /// Left null, the reward is skipped on write and stays null when field 3 is missing on
        /// read.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Pack reward
        {
            get { return _reward; }
            set { _reward = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
