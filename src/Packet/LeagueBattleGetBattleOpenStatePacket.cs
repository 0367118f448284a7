/*
 * Protobuf-net request message with no fields; an instance serializes to an empty payload unless
 * its extension object holds unknown fields.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Packet
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGetBattleOpenStatePacket")]
    public class LeagueBattleGetBattleOpenStatePacket : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGetBattleOpenStatePacket() {}

        /// <summary>
        /// Created on demand to hold fields this class has no property for.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
