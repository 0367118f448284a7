/*
 * Defines protobuf-net messages for confirming an invite, given by an int id and type, and for
 * completing a battle tutorial, given by a type. Each has a reply that holds only an error code.
 * All fields are required varint ints, so zeros are still written. Unknown tags read from the wire
 * are kept in each class's extension object and written back out if the object is serialized
 * again.
 */
using ProtoBuf;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Packet
{
    [global::ProtoBuf.ProtoContract(Name = @"ConfirmInvitePacket")]
    [global::System.Serializable]
    public class ConfirmInvitePacket : global::ProtoBuf.IExtensible
    {
        public ConfirmInvitePacket()
        {
        }

        /// <summary>
        /// These fields go to tags 1 and 2 from the ProtoMember attributes below; where they are
        /// declared has no effect on the wire.
        /// </summary>
        private int _id;
        private int _type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        /// <summary>
        /// Created on demand by Extensible.GetExtensionObject when createIfMissing is true; with
        /// false, the call returns the current value, which may be null.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Wire-identical to CompleteBattleTutorialPacketRes: both hold one required int at tag 1, so
    /// only the type the reader chooses tells them apart.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ConfirmInvitePacketRes")]
    [global::System.Serializable]
    public class ConfirmInvitePacketRes : IExtensible
    {
        public ConfirmInvitePacketRes()
        {
        }

        private int _errorCode;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [global::ProtoBuf.ProtoContract(Name = @"CompleteBattleTutorialPacket")]
    [global::System.Serializable]
    public class CompleteBattleTutorialPacket : global::ProtoBuf.IExtensible
    {
        public CompleteBattleTutorialPacket()
        {
        }

        private int _tutorialType;
        /// <summary>
        /// The single required int at tag 1; a tutorialType of 0 is still written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"tutorialType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int tutorialType
        {
            get
            {
                return this._tutorialType;
            }
            set
            {
                this._tutorialType = value;
            }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [global::ProtoBuf.ProtoContract(Name = @"CompleteBattleTutorialPacketRes")]
    [global::System.Serializable]
    public class CompleteBattleTutorialPacketRes : global::ProtoBuf.IExtensible
    {
        public CompleteBattleTutorialPacketRes()
        {
        }

        private int _errorCode;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
