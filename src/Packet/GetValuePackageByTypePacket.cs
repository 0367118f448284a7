/*
 * Sends a single optional ValuePackage at field 1; a null packages value is skipped on write and
 * stays null when the field is absent on read.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetValuePackageByTypePacket")]
    public class GetValuePackageByTypePacket : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds one ValuePackage, in contrast to the list of the same name in the reply type.
        /// </summary>
        private global::Packet.ValuePackage _packages = null;
        private global::ProtoBuf.IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"packages", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.ValuePackage packages
        {
            get { return _packages; }
            set { _packages = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
