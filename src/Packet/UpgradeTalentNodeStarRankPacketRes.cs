/*
 * Carries the star-rank upgrade reply with the same shape as UpgradeTalentNodePacketRes: a
 * required int result code at tag 1 and an optional TalentTree and Acquisition at tags 2 and 3.
 */
namespace Packet {
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoBuf.ProtoContract(Name="UpgradeTalentNodeStarRankPacketRes")]
    public class UpgradeTalentNodeStarRankPacketRes : ProtoBuf.IExtensible
    {
        private int _errorCode;
        private TalentTree _talentTree;
        private Acquisition _useItem;
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoBuf.ProtoMember(1, IsRequired=true, Name="errorCode", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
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

        /// <summary>
        /// Optional with a null default, so a null tree writes nothing for tag 2, and a reader that
        /// sees no tag 2 leaves talentTree null. Callers must check for null before using it.
        /// </summary>
        [DefaultValue(null), ProtoBuf.ProtoMember(2, IsRequired=false, Name="talentTree", DataFormat=ProtoBuf.DataFormat.Default)]
        public TalentTree talentTree
        {
            get
            {
                return this._talentTree;
            }
            set
            {
                this._talentTree = value;
            }
        }

        /// <summary>
        /// A null useItem is omitted from the stream, and a received one is decoded as a
        /// length-delimited nested Acquisition message.
        /// </summary>
        [DefaultValue(null), ProtoBuf.ProtoMember(3, IsRequired=false, Name="useItem", DataFormat=ProtoBuf.DataFormat.Default)]
        public Acquisition useItem
        {
            get
            {
                return this._useItem;
            }
            set
            {
                this._useItem = value;
            }
        }
    }
}
