/*
 * Pairs an optional ItemAmount item at field 1 with a required int ratio at field 2; cards arrive
 * as the repeated cards list of InfiniteBattleResultPacketRes.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"InfiniteCard")]
    public class InfiniteCard : global::ProtoBuf.IExtensible
    {
        private global::Packet.ItemAmount _item = null;
        private int _ratio;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// item is omitted when null and stays null when absent on read, while ratio is always
        /// sent.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"item", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.ItemAmount item
        {
            get { return _item; }
            set { _item = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ratio", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ratio
        {
            get { return _ratio; }
            set { _ratio = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
