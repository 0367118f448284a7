/*
 * Returns four required numbers (businessCheck, businessStoreId, errorCode and exp) plus a
 * repeated rewards list of Package messages. The scalars are always written. The list writes one
 * tag-5 entry per element and nothing at all when it is empty.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RaidPacketRes")]
    public class RaidPacketRes : global::ProtoBuf.IExtensible
    {
        private long _businessCheck;
        private long _businessStoreId;
        private int _errorCode;
        private int _exp;
        /// <summary>
        /// The list is readonly and created up front, so rewards is never null and callers fill it
        /// with Add rather than by assignment.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.Package> _rewards = new global::System.Collections.Generic.List<global::Packet.Package>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"businessCheck", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long businessCheck
        {
            get { return _businessCheck; }
            set { _businessCheck = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"businessStoreId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long businessStoreId
        {
            get { return _businessStoreId; }
            set { _businessStoreId = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int exp
        {
            get { return _exp; }
            set { _exp = value; }
        }

        /// <summary>
        /// The property has no setter, so protobuf-net deserializes by appending to the existing
        /// list. Reading into an instance that already holds entries adds to them: two old rewards
        /// plus three received gives five.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, Name = @"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.Package> rewards
        {
            get { return _rewards; }
        }

        /// <summary>
        /// Unknown tags are kept here so that re-serializing the object does not lose them.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
