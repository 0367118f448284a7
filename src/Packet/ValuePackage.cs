/*
 * Describes one value package entry: a required ValuePackageType at tag 1, an optional 64-bit
 * finishTime at tag 2 and a required 64-bit id at tag 3. The nested enum fixes the six package
 * kinds and the numbers they use on the wire. ValuePackageInitPacket carries a list of these
 * entries.
 */
namespace Packet {
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoBuf.ProtoContract(Name="ValuePackage")]
    public class ValuePackage : ProtoBuf.IExtensible
    {
        private ValuePackageType _type;
        private long _finishTime;
        private long _id;
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// The enum is sent as its integer value as a varint. Because the field is required,
        /// Material with value 0 is still written.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired=true, Name="type", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public ValuePackageType type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        /// <summary>
        /// Optional with a default of 0L: a zero finishTime is omitted from the stream, and a
        /// missing tag 2 reads back as 0, so zero and absent look the same.
        /// </summary>
        [DefaultValue(0L), ProtoBuf.ProtoMember(2, IsRequired=false, Name="finishTime", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public long finishTime
        {
            get
            {
                return this._finishTime;
            }
            set
            {
                this._finishTime = value;
            }
        }

        /// <summary>
        /// Although declared after finishTime, this field uses tag 3; the tag, not declaration
        /// order, fixes its identity on the wire.
        /// </summary>
        [ProtoBuf.ProtoMember(3, IsRequired=true, Name="id", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public long id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        /// <summary>
        /// Each ProtoEnum Value is the number written on the wire and matches the C# value.
        /// Renumbering an existing member would make peers that use the old numbers decode a
        /// different package kind.
        /// </summary>
        [ProtoBuf.ProtoContract(Name="ValuePackageType")]
        public enum ValuePackageType
        {
            [ProtoBuf.ProtoEnum(Name="Material", Value=0)]
            Material = 0,
            [ProtoBuf.ProtoEnum(Name="GodofWealth", Value=1)]
            GodofWealth = 1,
            [ProtoBuf.ProtoEnum(Name="LevelUp", Value=2)]
            LevelUp = 2,
            [ProtoBuf.ProtoEnum(Name="Weekly", Value=3)]
            Weekly = 3,
            [ProtoBuf.ProtoEnum(Name="FeedBack", Value=4)]
            FeedBack = 4,
            [ProtoBuf.ProtoEnum(Name="GrowingUp", Value=5)]
            GrowingUp = 5
        }
    }
}
