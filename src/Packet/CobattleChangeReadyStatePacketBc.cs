/*
 * Pairs a required index with a required isReady flag. Both are written as varints on every
 * serialize.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CobattleChangeReadyStatePacketBc")]
    public class CobattleChangeReadyStatePacketBc : global::ProtoBuf.IExtensible
    {
        private int _index;
        /// <summary>
        /// Because isReady is required, false is still sent, as bytes 10 00, so false travels
        /// explicitly rather than by omission.
        /// </summary>
        private bool _isReady;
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

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
