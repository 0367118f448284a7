/*
 * Protobuf response combining two required counters, exploreTimes and robbedTimes, with an
 * optional Mine, a repeated PartnerHP list and an optional Acquisition reward. It declares no
 * errorCode field, so only these five fields describe the reply.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeRobGetMinePacketRes")]
    public class AngelEyeRobGetMinePacketRes : global::ProtoBuf.IExtensible
    {
        private int _exploreTimes;
        /// <summary>
        /// mines is a single optional Mine despite its plural name; null is not written and stays
        /// null when field 2 is absent.
        /// </summary>
        private global::Packet.Mine _mines = null;
        /// <summary>
        /// Never null; each PartnerHP is appended as it is decoded from a field-3 entry.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.PartnerHP> _partnerHP = new global::System.Collections.Generic.List<global::Packet.PartnerHP>();
        private global::Packet.Acquisition _reward = null;
        private int _robbedTimes;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Both counters are required, so 0 is still written; their field numbers, 1 and 5, sit on
        /// either side of the optional members.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"exploreTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int exploreTimes
        {
            get { return _exploreTimes; }
            set { _exploreTimes = value; }
        }

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"mines", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Mine mines
        {
            get { return _mines; }
            set { _mines = value; }
        }

        [global::ProtoBuf.ProtoMember(3, Name = @"partnerHP", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.PartnerHP> partnerHP
        {
            get { return _partnerHP; }
        }

        /// <summary>
        /// reward follows the same rule as mines: null means absent on both write and read.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Acquisition reward
        {
            get { return _reward; }
            set { _reward = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"robbedTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int robbedTimes
        {
            get { return _robbedTimes; }
            set { _robbedTimes = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
