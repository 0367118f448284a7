/*
 * A protobuf-net reply carrying one required int errorCode, which is written on every
 * serialization, including when it is 0. What each code means is decided by the code that reads
 * it.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name = @"LeagueBattleRecoverPointPacketRes")]
    public class LeagueBattleRecoverPointPacketRes : IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// This holds any fields that are not declared here, so a reply carrying extra fields still
        /// round-trips intact.
        /// </summary>
        private IExtension extensionObject;

        public LeagueBattleRecoverPointPacketRes()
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
}
