namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"InfiniteBingo")]
    public class InfiniteBingo : global::ProtoBuf.IExtensible
    {
        private int _detail;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"detail", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int detail
        {
            get { return _detail; }
            set { _detail = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
