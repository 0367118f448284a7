/*
 * A protobuf-net request carrying one required int researchType in field 1, which is always
 * written, including when it is 0.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name = @"LeagueBuyResearchPacket")]
    public class LeagueBuyResearchPacket : IExtensible
    {
        private int _researchType;
        private IExtension extensionObject;

        public LeagueBuyResearchPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// No range check is made here, so any int value is sent as given.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"researchType", DataFormat = DataFormat.TwosComplement)]
        public int researchType
        {
            get
            {
                return this._researchType;
            }
            set
            {
                this._researchType = value;
            }
        }
    }
}
