/*
 * Defines the protobuf-net messages for a cooperative battle exchange. CobattleStartPacket carries
 * a room id, and CobattleStartPacketBc and CobattleStartPacketRes carry only an error code.
 * CobattleSetPartyPacket sends a party token, an open flag and a minimum player level, and its
 * reply returns an error code. CobattleUpdatePartyPacketBc carries a list of BattleHelper entries.
 * Each class is a plain data holder: the serializer reads and writes the ProtoMember properties by
 * tag number, and each class keeps unrecognized fields in its extension object so they are written
 * back out when the object is serialized again.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Packet
{
    /// <summary>
    /// Request body with one required field, the room id at tag 1.
    /// </summary>
    [ProtoContract(Name = @"CobattleStartPacket")]
    [global::System.Serializable]
    public class CobattleStartPacket : IExtensible
    {
        private int _roomId;
        /// <summary>
        /// Starts null. Extensible.GetExtensionObject creates it only when createIfMissing is true,
        /// and during deserialization protobuf-net stores unknown tags here so they survive a later
        /// reserialization.
        /// </summary>
        private IExtension extensionObject;

        public CobattleStartPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it is 0. TwosComplement encodes
        /// it as a plain varint, so a negative room id takes ten bytes on the wire.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"roomId", DataFormat = DataFormat.TwosComplement)]
        public int roomId
        {
            get
            {
                return this._roomId;
            }
            set
            {
                this._roomId = value;
            }
        }
    }

    /// <summary>
    /// Same shape as CobattleStartPacketRes: one required int at tag 1. The two bodies are
    /// byte-identical on the wire, so only the contract type the reader picks tells them apart.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"CobattleStartPacketBc")]
    [global::System.Serializable]
    public class CobattleStartPacketBc : global::ProtoBuf.IExtensible
    {
        public CobattleStartPacketBc() { }

        private int _errorCode;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::ProtoBuf.ProtoContract(Name = @"CobattleStartPacketRes")]
    [global::System.Serializable]
    public class CobattleStartPacketRes : global::ProtoBuf.IExtensible
    {
        public CobattleStartPacketRes() { }

        private int _errorCode;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [ProtoContract(Name = @"CobattleSetPartyPacket")]
    [global::System.Serializable]
    public class CobattleSetPartyPacket : IExtensible
    {
        private long _partyToken;
        /// <summary>
        /// Stored as an int rather than a bool, so any value passes through unchanged; nothing in
        /// this class limits it to 0 or 1.
        /// </summary>
        private int _isOpen;
        private int _minPlayerLevel;
        private IExtension extensionObject;

        public CobattleSetPartyPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// The long token is written as a varint at tag 1. The three fields go out in tag order 1,
        /// 2, 3, whatever order the properties are declared in.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"partyToken", DataFormat = DataFormat.TwosComplement)]
        public long partyToken
        {
            get
            {
                return this._partyToken;
            }
            set
            {
                this._partyToken = value;
            }
        }

        /// <summary>
        /// Required, so an isOpen of 0 is still written, as is a minPlayerLevel of 0 at tag 3.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"isOpen", DataFormat = DataFormat.TwosComplement)]
        public int isOpen
        {
            get
            {
                return this._isOpen;
            }
            set
            {
                this._isOpen = value;
            }
        }

        [ProtoMember(3, IsRequired = true, Name = @"minPlayerLevel", DataFormat = DataFormat.TwosComplement)]
        public int minPlayerLevel
        {
            get
            {
                return this._minPlayerLevel;
            }
            set
            {
                this._minPlayerLevel = value;
            }
        }
    }

    [ProtoContract(Name = @"CobattleSetPartyPacketRes")]
    [global::System.Serializable]
    public class CobattleSetPartyPacketRes : IExtensible
    {
        private int _errorCode;
        private IExtension extensionObject;

        public CobattleSetPartyPacketRes()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = DataFormat.TwosComplement)]
        public int errorCode
        {
            get
            {
                return this._errorCode;
            }
            set
            {
                this._errorCode = value;
            }
        }
    }

    [ProtoContract(Name = @"CobattleUpdatePartyPacketBc")]
    [global::System.Serializable]
    public class CobattleUpdatePartyPacketBc : IExtensible
    {
        private IExtension extensionObject;
        /// <summary>
        /// Created once and readonly. The property has no setter, so protobuf-net fills this
        /// existing list on deserialization by adding elements, and callers must add to or clear it
        /// rather than replace it. Each member is written as its own length-prefixed tag-1 record,
        /// and an empty list writes nothing.
        /// </summary>
        private readonly List<BattleHelper> _partyMembers = new List<BattleHelper>();

        public CobattleUpdatePartyPacketBc()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, Name = @"partyMembers", DataFormat = DataFormat.Default)]
        public List<BattleHelper> partyMembers
        {
            get
            {
                return this._partyMembers;
            }
        }
    }
}
