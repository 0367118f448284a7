/*
 * Protobuf-net request with no fields; only unknown fields kept in its extension object would give
 * it a non-empty payload.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Packet
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGetFightStatePacket")]
    public class LeagueBattleGetFightStatePacket : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGetFightStatePacket() {}
        
        /// <summary>
        /// Extension store, created lazily on demand.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
