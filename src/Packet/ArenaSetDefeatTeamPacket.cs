/*
 * Sends a repeated list of 64-bit partnerIds under tag 1 as its only field. The list is created up
 * front and is never null.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ArenaSetDefeatTeamPacket")]
    public class ArenaSetDefeatTeamPacket : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<long> _partnerIds = new global::System.Collections.Generic.List<long>();
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Without IsPacked each id gets its own key, so ids 5 and 9 encode as 08 05 08 09.
        /// Duplicates are kept as sent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"partnerIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> partnerIds
        {
            get { return _partnerIds; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
