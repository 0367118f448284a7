/*
 * Protobuf message with two required integers as fields 1 and 2, plus a list of long ids as field
 * 3.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeBossBattlePacket")]
    public class AngelEyeBossBattlePacket : global::ProtoBuf.IExtensible
    {
        private long _battleHelperId;
        private int _index;
        private readonly global::System.Collections.Generic.List<long> _partnerIds = new global::System.Collections.Generic.List<long>();
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// IsRequired makes the field be written even when its value is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"battleHelperId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long battleHelperId
        {
            get { return _battleHelperId; }
            set { _battleHelperId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }

        /// <summary>
        /// The list is get-only, so callers fill it with Add. TwosComplement writes each id as a
        /// plain varint, so a negative id takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"partnerIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> partnerIds
        {
            get { return _partnerIds; }
        }

        /// <summary>
        /// Unknown fields are kept in extensionObject.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
