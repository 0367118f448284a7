/*
 * A protobuf-net reply with a single required int errorCode in field 1, which is written even when
 * it is 0.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name = @"LeagueBattleSetTeamPacketRes")]
    public class LeagueBattleSetTeamPacketRes : IExtensible
    {
        private int _errorCode;
        private IExtension extensionObject;

        public LeagueBattleSetTeamPacketRes()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// The field is required, so field 1 is always present on the wire. Any check of the value
        /// is left to the reader.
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
