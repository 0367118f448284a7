/*
 * A protobuf-net reply with one required int errorCode in field 1. The meaning of each code is
 * left to the reader.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name = @"LeagueBattleSetFlagPacketRes")]
    public class LeagueBattleSetFlagPacketRes : IExtensible
    {
        private int _errorCode;
        private IExtension extensionObject;

        public LeagueBattleSetFlagPacketRes()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// The field is required, so a reader always finds field 1 present, even when the value is
        /// 0.
        /// </summary>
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
}
