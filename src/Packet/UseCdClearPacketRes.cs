/*
 * Replies to the cooldown clear with a required 64-bit nextBattleTime and a required int result
 * code, both varint-encoded and written even when zero.
 */
namespace Packet {
    using System;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoBuf.ProtoContract(Name="UseCdClearPacketRes")]
    public class UseCdClearPacketRes : ProtoBuf.IExtensible
    {
        private long _nextBattleTime;
        private int _errorCode;
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// The numbering differs from most replies here: the time value sits at tag 1 and the
        /// result code at tag 2. Only the tag numbers, not field order in the class, decide the
        /// wire layout, so they must stay as declared.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired=true, Name="nextBattleTime", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public long nextBattleTime
        {
            get
            {
                return this._nextBattleTime;
            }
            set
            {
                this._nextBattleTime = value;
            }
        }

        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="errorCode", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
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
}
