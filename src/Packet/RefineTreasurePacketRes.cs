/*
 * Returns a repeated list of TreasureAbilityDetail entries at tag 1 and a required errorCode at
 * tag 2.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RefineTreasurePacketRes")]
    public class RefineTreasurePacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is readonly and created up front, so abilities is never null. An empty list
        /// writes no tag-1 entries at all.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.TreasureAbilityDetail> _abilities = new global::System.Collections.Generic.List<global::Packet.TreasureAbilityDetail>();
        private int _errorCode;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Each element is written as its own length-delimited sub-message. On reading, elements
        /// are appended in order to whatever the list already holds.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"abilities", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.TreasureAbilityDetail> abilities
        {
            get { return _abilities; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// Holds unknown tags so that re-serialization keeps them.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
