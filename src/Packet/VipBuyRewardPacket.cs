/*
 * Carries one required int, vipLevel, at tag 1. A level of zero is still written because the field
 * is required, and unknown tags are preserved via the extension object.
 */
namespace Packet {
    using System;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoBuf.ProtoContract(Name="VipBuyRewardPacket")]
    public class VipBuyRewardPacket : ProtoBuf.IExtensible
    {
        private int _vipLevel;
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoBuf.ProtoMember(1, IsRequired=true, Name="vipLevel", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int vipLevel
        {
            get
            {
                return this._vipLevel;
            }
            set
            {
                this._vipLevel = value;
            }
        }
    }
}
