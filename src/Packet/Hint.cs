/*
 * Carries one required long systemId at field 1 and declares a nested Type enum whose only member
 * is ROOKIEMISSION with value 0.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Hint")]
    public class Hint : global::ProtoBuf.IExtensible
    {
        private long _systemId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"systemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long systemId
        {
            get { return _systemId; }
            set { _systemId = value; }
        }

        /// <summary>
        /// The ProtoEnum Value ties each member to the number sent on the wire, so renumbering a
        /// member changes what peers read.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"Type")]
        public enum Type
        {
            [global::ProtoBuf.ProtoEnum(Name = @"ROOKIEMISSION", Value = 0)]
            ROOKIEMISSION = 0
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
