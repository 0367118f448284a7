/*
 * Protobuf request carrying a required attackGuarderLocate plus two repeated long lists, buffids
 * and partnerIds.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeRobMineBattlePacket")]
    public class AngelEyeRobMineBattlePacket : global::ProtoBuf.IExtensible
    {
        private int _attackGuarderLocate;
        /// <summary>
        /// Both lists are get-only and start empty, so they have to be filled with Add before
        /// serializing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _buffids = new global::System.Collections.Generic.List<long>();
        private readonly global::System.Collections.Generic.List<long> _partnerIds = new global::System.Collections.Generic.List<long>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"attackGuarderLocate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int attackGuarderLocate
        {
            get { return _attackGuarderLocate; }
            set { _attackGuarderLocate = value; }
        }

        /// <summary>
        /// No IsPacked is set, so each long goes out as its own varint under its field tag; two
        /// buff ids yield two field-2 entries, and a negative id costs ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"buffids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> buffids
        {
            get { return _buffids; }
        }

        [global::ProtoBuf.ProtoMember(3, Name = @"partnerIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> partnerIds
        {
            get { return _partnerIds; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
