/*
 * Carries a single required int, treasureSid, at tag 1 for an unlock-all refine attribute action.
 * Extra tags from other peers are retained through the extension object.
 */
namespace Packet {
    using System;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoBuf.ProtoContract(Name="UnlockAllRefineAttributePacket")]
    public class UnlockAllRefineAttributePacket : ProtoBuf.IExtensible
    {
        private int _treasureSid;
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Encoded as a varint, so a non-negative ID up to 127 takes one byte and one up to 16383
        /// takes two.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired=true, Name="treasureSid", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int treasureSid
        {
            get
            {
                return this._treasureSid;
            }
            set
            {
                this._treasureSid = value;
            }
        }
    }
}
