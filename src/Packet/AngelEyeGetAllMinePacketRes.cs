/*
 * Protobuf reply with a repeated Mine message as field 1.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeGetAllMinePacketRes")]
    public class AngelEyeGetAllMinePacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is created once and filled with Add while reading, so it is empty rather than
        /// null when no mines arrive.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.Mine> _mines = new global::System.Collections.Generic.List<global::Packet.Mine>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"mines", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.Mine> mines
        {
            get { return _mines; }
        }

        /// <summary>
        /// Unknown fields are kept in extensionObject.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
