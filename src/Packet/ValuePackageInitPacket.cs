/*
 * Sends the initial state of value packages: a repeated list of ValuePackage entries at tag 1 and
 * a required int materialBuyTimes at tag 2.
 */
namespace Packet {
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    [Serializable, ProtoContract(Name="ValuePackageInitPacket")]
    public class ValuePackageInitPacket : IExtensible
    {
        private int _materialBuyTimes;
        /// <summary>
        /// Readonly and never null. Each ValuePackage is written as its own length-delimited entry
        /// under tag 1, reading appends to this existing list, and an empty list writes nothing.
        /// </summary>
        private readonly List<ValuePackage> _packages = new List<ValuePackage>();
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, Name="packages", DataFormat=DataFormat.Default)]
        public List<ValuePackage> packages
        {
            get
            {
                return this._packages;
            }
        }

        [ProtoMember(2, IsRequired=true, Name="materialBuyTimes", DataFormat=DataFormat.TwosComplement)]
        public int materialBuyTimes
        {
            get
            {
                return this._materialBuyTimes;
            }
            set
            {
                this._materialBuyTimes = value;
            }
        }
    }
}
