/*
 * A protobuf-net message with a required errorCode (field 1) and a repeated list of
 * ChartsPlayerInfo messages (field 2). Nothing here checks the list against errorCode, so either
 * can be set independently.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetChartsPacketRes")]
    public class GetChartsPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// The list is readonly and created with the object, so players is never null;
        /// deserializing appends each incoming entry in the order read.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.ChartsPlayerInfo> _players = new global::System.Collections.Generic.List<global::Packet.ChartsPlayerInfo>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(2, Name = @"players", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.ChartsPlayerInfo> players
        {
            get { return _players; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
