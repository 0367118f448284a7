/*
 * A protobuf-net message whose only field is a repeated list of BattleHelper messages under field
 * 1, each element written as its own length-prefixed entry with the field's tag.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetBattleHelperListPacketRes")]
    public class GetBattleHelperListPacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is readonly and created with the object, so it is never null; deserializing
        /// appends to it, so reading into an instance that already holds items adds to them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.BattleHelper> _battleHelperList = new global::System.Collections.Generic.List<global::Packet.BattleHelper>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"battleHelperList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.BattleHelper> battleHelperList
        {
            get { return _battleHelperList; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
