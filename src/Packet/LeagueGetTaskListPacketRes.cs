/*
 * Carries a required integer error code and a repeated list of 64-bit task ids, serialized by
 * protobuf-net under tags 1 and 2. Unknown fields survive a round trip through the extension
 * object.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeagueGetTaskListPacketRes")]
    public class LeagueGetTaskListPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// Readonly and created up front, so taskIds is never null. The property has no setter, so
        /// protobuf-net fills the list on decode by adding to this same instance.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _taskIds = new global::System.Collections.Generic.List<long>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(2, Name = @"taskIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> taskIds
        {
            get { return _taskIds; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
