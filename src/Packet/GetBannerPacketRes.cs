/*
 * A protobuf-net message holding four repeated fields: two string lists and two long lists. Each
 * is exposed as a get-only list, and protobuf-net fills it by appending during deserialization.
 * Nothing here ties the lists together or checks their lengths against one another, so any pairing
 * by index rests on the code that builds and reads them.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetBannerPacketRes")]
    public class GetBannerPacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The lists are readonly and created up front, so they are never null. They are not
        /// packed: each element goes out with its own tag, and an empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _activeUrls = new global::System.Collections.Generic.List<string>();
        private readonly global::System.Collections.Generic.List<long> _endTime = new global::System.Collections.Generic.List<long>();
        private readonly global::System.Collections.Generic.List<string> _imgUrls = new global::System.Collections.Generic.List<string>();
        private readonly global::System.Collections.Generic.List<long> _startTime = new global::System.Collections.Generic.List<long>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"activeUrls", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> activeUrls
        {
            get { return _activeUrls; }
        }

        /// <summary>
        /// TwosComplement stores each long as a plain varint, not zigzag, so 0 takes one byte after
        /// its tag but any negative value takes ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> endTime
        {
            get { return _endTime; }
        }

        [global::ProtoBuf.ProtoMember(3, Name = @"imgUrls", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> imgUrls
        {
            get { return _imgUrls; }
        }

        [global::ProtoBuf.ProtoMember(4, Name = @"startTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> startTime
        {
            get { return _startTime; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
