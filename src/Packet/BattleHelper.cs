/*
 * Holds nine fields under tags 1 to 9: eight required varints and an optional string name.
 * protobuf-net writes every required value even when it is zero and writes name only when it
 * differs from the empty default. The properties store values straight into the fields with no
 * checks.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BattleHelper")]
    public class BattleHelper : global::ProtoBuf.IExtensible
    {
        private long _lastLoginTime;
        /// <summary>
        /// Starts as the empty string, so name is non-null when tag 2 is missing from the input,
        /// unless a caller later sets it to null.
        /// </summary>
        private string _name = "";
        private long _partnerId;
        private int _partnerLv;
        private int _partnerPower;
        private int _partnerRank;
        private int _playerId;
        private int _playerLv;
        private int _state;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// A long written as a plain varint under the key 0x08; nothing here converts or checks its
        /// value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"lastLoginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long lastLoginTime
        {
            get { return _lastLoginTime; }
            set { _lastLoginTime = value; }
        }

        /// <summary>
        /// DefaultValue("") makes protobuf-net skip an empty name, so "" and a missing tag read
        /// back the same. A non-empty name goes out as the key 0x12, a length and then UTF-8 bytes.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// A 64-bit id, wider than the int playerId at tag 7, so the two ids cannot be swapped
        /// without changing the type on both ends.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"partnerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long partnerId
        {
            get { return _partnerId; }
            set { _partnerId = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"partnerLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int partnerLv
        {
            get { return _partnerLv; }
            set { _partnerLv = value; }
        }

        /// <summary>
        /// partnerLv, partnerPower and partnerRank are independent ints. Nothing here checks their
        /// ranges, and a negative one costs ten varint bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"partnerPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int partnerPower
        {
            get { return _partnerPower; }
            set { _partnerPower = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"partnerRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int partnerRank
        {
            get { return _partnerRank; }
            set { _partnerRank = value; }
        }

        /// <summary>
        /// The key is (7 &lt;&lt; 3) | 0 = 0x38. A playerId of 0 is still written as 38 00 because
        /// the field is required.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"playerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerId
        {
            get { return _playerId; }
            set { _playerId = value; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"playerLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerLv
        {
            get { return _playerLv; }
            set { _playerLv = value; }
        }

        /// <summary>
        /// Tag 9 uses the key (9 &lt;&lt; 3) | 0 = 0x48, so a state of 1 encodes as 48 01. Any int
        /// is accepted.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// Creates the unknown-field store in extensionObject only when createIfMissing is true, so
        /// fields outside tags 1 to 9 survive a read and write round trip.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
