/*
 * Sends tutorial state as two required ints: progressId at tag 1 and advancedId at tag 2. Because
 * both are required, a zero in either is still written rather than skipped.
 */
namespace Packet {
    using System;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoBuf.ProtoContract(Name="TutorialInitPacket")]
    public class TutorialInitPacket : ProtoBuf.IExtensible
    {
        private int _progressId;
        private int _advancedId;
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoBuf.ProtoMember(1, IsRequired=true, Name="progressId", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int progressId
        {
            get
            {
                return this._progressId;
            }
            set
            {
                this._progressId = value;
            }
        }

        /// <summary>
        /// Tag 2 identifies this field on the wire. Renaming the property is harmless, but changing
        /// the number breaks compatibility with peers that still use tag 2.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="advancedId", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int advancedId
        {
            get
            {
                return this._advancedId;
            }
            set
            {
                this._advancedId = value;
            }
        }
    }
}
