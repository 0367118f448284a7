/*
 * Defines the tower status reply. It has five required scalars (endTime as a long, then resetTime,
 * searchTime, trialTowerState and usedTime as ints), an optional current TrialTowerFloorInfo, and
 * a repeated list of PartnerHP entries. protobuf-net writes the fields in tag order from 1 to 7.
 * Unknown fields are kept in the extension store and written back on serialization.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"TrialTowerGetInfoPacketRes")]
    public class TrialTowerGetInfoPacketRes : global::ProtoBuf.IExtensible
    {
        private long _endTime;
        private global::Packet.TrialTowerFloorInfo _nowFloorInfo = null;
        /// <summary>
        /// The list is read-only and created with the object. protobuf-net fills a repeated member
        /// by adding to the existing list, so no setter is needed. Reading into an instance that
        /// already holds entries appends to them rather than replacing them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.PartnerHP> _partnerHpList = new global::System.Collections.Generic.List<global::Packet.PartnerHP>();
        private int _resetTime;
        private int _searchTime;
        private int _trialTowerState;
        private int _usedTime;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// IsRequired makes protobuf-net write the value even when it is 0, so a reader always
        /// receives all five scalar fields.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long endTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        /// <summary>
        /// This field is optional. A null floor info writes nothing, and a reply without field 2
        /// leaves nowFloorInfo null.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"nowFloorInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.TrialTowerFloorInfo nowFloorInfo
        {
            get { return _nowFloorInfo; }
            set { _nowFloorInfo = value; }
        }

        /// <summary>
        /// Field 3 is repeated. An empty list writes nothing and reads back as an empty list, never
        /// as null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"partnerHpList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.PartnerHP> partnerHpList
        {
            get { return _partnerHpList; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"resetTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int resetTime
        {
            get { return _resetTime; }
            set { _resetTime = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"searchTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int searchTime
        {
            get { return _searchTime; }
            set { _searchTime = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"trialTowerState", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int trialTowerState
        {
            get { return _trialTowerState; }
            set { _trialTowerState = value; }
        }

        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"usedTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int usedTime
        {
            get { return _usedTime; }
            set { _usedTime = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
