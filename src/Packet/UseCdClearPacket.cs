/*
 * Requests a cooldown clear by naming a mission list with a 64-bit ID at tag 1 and an int
 * clearTimeType at tag 2. Both fields are required and varint-encoded.
 */
namespace Packet {
    using System;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoBuf.ProtoContract(Name="UseCdClearPacket")]
    public class UseCdClearPacket : ProtoBuf.IExtensible
    {
        private long _missionListId;
        private int _clearTimeType;
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoBuf.ProtoMember(1, IsRequired=true, Name="missionListId", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public long missionListId
        {
            get
            {
                return this._missionListId;
            }
            set
            {
                this._missionListId = value;
            }
        }

        /// <summary>
        /// clearTimeType is a bare int rather than an enum, so this class accepts any value, and
        /// meaning is assigned only by code that reads the message.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="clearTimeType", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int clearTimeType
        {
            get
            {
                return this._clearTimeType;
            }
            set
            {
                this._clearTimeType = value;
            }
        }
    }
}
