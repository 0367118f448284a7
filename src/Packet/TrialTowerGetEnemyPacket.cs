/*
 * Defines a request message with one required field, the floor number. TwosComplement writes it as
 * a plain varint, so a negative floor would take ten bytes on the wire. Unknown fields are kept in
 * the extension store and written back on serialization.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"TrialTowerGetEnemyPacket")]
    public class TrialTowerGetEnemyPacket : global::ProtoBuf.IExtensible
    {
        private int _floorId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"floorId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int floorId
        {
            get { return _floorId; }
            set { _floorId = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
