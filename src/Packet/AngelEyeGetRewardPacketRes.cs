/*
 * Protobuf response carrying a required errorCode plus two optional sub-messages: a Package under
 * field 2 and a single AngelEyeGrid under field 3.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeGetRewardPacketRes")]
    public class AngelEyeGetRewardPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        private global::Packet.Package _rewards = null;
        /// <summary>
        /// Despite the plural name, this holds one AngelEyeGrid, unlike the list of the same name
        /// in AngelEyeGetGridPacketRes and AngelEyeInitPacket.
        /// </summary>
        private global::Packet.AngelEyeGrid _gridDatas = null;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// Both optional members follow the same rule: null is omitted on write and an absent field
        /// stays null on read, so either can be missing independently of the other.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Package rewards
        {
            get { return _rewards; }
            set { _rewards = value; }
        }

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"gridDatas", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.AngelEyeGrid gridDatas
        {
            get { return _gridDatas; }
            set { _gridDatas = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
