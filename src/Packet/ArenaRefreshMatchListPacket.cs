/*
 * Sends one required int, free, under tag 1. Any int is accepted, and a free of 1 encodes as 08
 * 01. Unknown fields read with it go to the extension store.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ArenaRefreshMatchListPacket")]
    public class ArenaRefreshMatchListPacket : global::ProtoBuf.IExtensible
    {
        private int _free;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"free", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int free
        {
            get { return _free; }
            set { _free = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
