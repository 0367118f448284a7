/*
 * Response to a battle result. It holds a required errorCode, exp, partnerExp and two business
 * fields, several optional object blocks (bouns, items, money, threeStarTreasure, useItem) and a
 * repeated partnerCrystals list. The scalar fields are always written, even when zero. The object
 * fields start null and are omitted while null, so a reader gets null for any block the sender
 * left out. Tags run from 1 to 11 in the order the properties are declared.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BattleResultPacketRes")]
    public class BattleResultPacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Stays null unless the sender includes tag 1. The binary format matches on that tag
        /// number, not on the bouns spelling, so renaming the C# property does not change the
        /// encoding.
        /// </summary>
        private global::Packet.Acquisition _bouns = null;
        private long _businessCheck;
        private long _businessStoreId;
        private int _errorCode;
        private int _exp;
        private global::Packet.Package _items = null;
        private global::Packet.Pack _money = null;
        /// <summary>
        /// Readonly and initialised here, so it is never null. When data is merged into an existing
        /// instance, protobuf-net appends the entries to those already present.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.Pack> _partnerCrystals = new global::System.Collections.Generic.List<global::Packet.Pack>();
        private int _partnerExp;
        private global::Packet.Acquisition _threeStarTreasure = null;
        private global::Packet.Acquisition _useItem = null;
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"bouns", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Acquisition bouns
        {
            get { return _bouns; }
            set { _bouns = value; }
        }

        /// <summary>
        /// Required int64 values like this one cost one to ten varint bytes. Negative numbers
        /// always take ten, because TwosComplement does not zigzag-encode.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"businessCheck", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long businessCheck
        {
            get { return _businessCheck; }
            set { _businessCheck = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"businessStoreId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long businessStoreId
        {
            get { return _businessStoreId; }
            set { _businessStoreId = value; }
        }

        /// <summary>
        /// Always written, so zero and non-zero codes both reach the reader; this class assigns no
        /// meaning to the values.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int exp
        {
            get { return _exp; }
            set { _exp = value; }
        }

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Package items
        {
            get { return _items; }
            set { _items = value; }
        }

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"money", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Pack money
        {
            get { return _money; }
            set { _money = value; }
        }

        [global::ProtoBuf.ProtoMember(8, Name = @"partnerCrystals", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.Pack> partnerCrystals
        {
            get { return _partnerCrystals; }
        }

        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"partnerExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int partnerExp
        {
            get { return _partnerExp; }
            set { _partnerExp = value; }
        }

        /// <summary>
        /// Like the other object-valued fields here, this one is optional with a null default and
        /// is present only when the sender set it.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"threeStarTreasure", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Acquisition threeStarTreasure
        {
            get { return _threeStarTreasure; }
            set { _threeStarTreasure = value; }
        }

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"useItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Acquisition useItem
        {
            get { return _useItem; }
            set { _useItem = value; }
        }

        /// <summary>
        /// Holds any tags beyond 11 that a sender includes. The store is created lazily, only when
        /// requested with createIfMissing.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
