/*
 * Carries the talent upgrade reply: a required int result code at tag 1 plus two optional
 * sub-messages, a TalentTree at tag 2 and an Acquisition at tag 3. Either sub-message may be
 * absent.
 */
namespace Packet {
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoBuf.ProtoContract(Name="UpgradeTalentNodePacketRes")]
    public class UpgradeTalentNodePacketRes : ProtoBuf.IExtensible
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
        /// Optional with a null default, so a null talentTree writes nothing for tag 2, and a
        /// reader that finds no tag 2 leaves the property null. Callers must check for null before
        /// use.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired=false, Name="talentTree", DataFormat=ProtoBuf.DataFormat.Default), DefaultValue(null)]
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
        /// Follows the same optional rule as talentTree: a null Acquisition is omitted from the
        /// stream, and a received one is decoded as a length-delimited nested message.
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
