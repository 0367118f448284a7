/*
 * Protobuf response carrying a repeated list of Diary messages as field 1. Each Diary is written
 * as its own length-delimited entry, so an empty list writes nothing.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeGetDiaryPacketRes")]
    public class AngelEyeGetDiaryPacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Readonly and created up front, so diarys is never null and decoding appends into this
        /// same list instead of replacing it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.Diary> _diarys = new global::System.Collections.Generic.List<global::Packet.Diary>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"diarys", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.Diary> diarys
        {
            get { return _diarys; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
