/*
 * Defines a request message carrying a required floorIndex as field 1, written as a plain varint.
 * The field is named floorIndex here, while the reward message names its field floorId. Unknown
 * fields are kept in the extension store and written back on serialization.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"TrialTowerGetFloorRewardPacket")]
    public class TrialTowerGetFloorRewardPacket : global::ProtoBuf.IExtensible
    {
        private int _floorIndex;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"floorIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int floorIndex
        {
            get { return _floorIndex; }
            set { _floorIndex = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
