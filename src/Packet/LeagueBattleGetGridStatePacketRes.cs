/*
 * Protobuf-net reply for one grid: a required error code, a required grid data sub-message and a
 * repeated list of team data sub-messages.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Packet
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGetGridStatePacketRes")]
    public class LeagueBattleGetGridStatePacketRes : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGetGridStatePacketRes() {}
        
        private int _errorCode;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        /// <summary>
        /// Required sub-message under tag 2; a new instance holds null here until one is assigned
        /// or read.
        /// </summary>
        private LeagueBattleGridData _gridData;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"gridData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public LeagueBattleGridData gridData
        {
            get { return _gridData; }
            set { _gridData = value; }
        }
        /// <summary>
        /// Getter-only list filled in place; its entries arrive in wire order, and an empty list
        /// writes no bytes.
        /// </summary>
        private readonly global::System.Collections.Generic.List<LeagueBattleTeamData> _teamData = new global::System.Collections.Generic.List<LeagueBattleTeamData>();
        [global::ProtoBuf.ProtoMember(3, Name=@"teamData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LeagueBattleTeamData> teamData
        {
            get { return _teamData; }
        }

        /// <summary>
        /// Created on demand to keep unknown fields across round trips.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
