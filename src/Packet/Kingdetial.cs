/*
 * Protobuf-net message that pairs an integer id with a grid amount; both fields are required, so
 * each is written even when it is 0.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Packet {

    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Kingdetial")]
    public class Kingdetial : global::ProtoBuf.IExtensible
    {
        public Kingdetial() {}
        
        private int _id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _gridAmount;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"gridAmount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int gridAmount
        {
            get { return _gridAmount; }
            set { _gridAmount = value; }
        }

        /// <summary>
        /// Keeps fields with unrecognized tags, so data from a contract that has more fields
        /// survives a read followed by a write.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    } 
}
