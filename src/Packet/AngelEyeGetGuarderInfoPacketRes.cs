/*
 * Protobuf response holding errorCode as field 1 and a repeated GuarderInfo list as field 2; the
 * list property has no setter.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeGetGuarderInfoPacketRes")]
    public class AngelEyeGetGuarderInfoPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// Initialized at construction, so reading guarders after a reply that had no field 2
        /// yields an empty list, not null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.GuarderInfo> _guarders = new global::System.Collections.Generic.List<global::Packet.GuarderInfo>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// Each GuarderInfo is encoded as a separate length-prefixed sub-message tagged 2.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"guarders", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.GuarderInfo> guarders
        {
            get { return _guarders; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
