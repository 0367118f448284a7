/*
 * Declares LeagueBattleGridAction, a protobuf-net message that pairs a nested LeagueBattleGridInfo
 * with action type and result codes. It also carries optional ids and scores for an acting player
 * and a rival player. The three leading fields are required and always written, while the four
 * player fields are written only when they are not 0. It is the element type of the repeated
 * action list in LeagueBattleGridUpdatePacketBc, so each entry there carries a whole grid cell.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.ComponentModel;

namespace Packet
{
#region Messages
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGridAction")]
    public class LeagueBattleGridAction : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGridAction() {}
        
        private LeagueBattleGridInfo _gridInfo;
        /// <summary>
        /// Field 1 embeds the entire LeagueBattleGridInfo, including its team list, rather than
        /// just an id.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"gridInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public LeagueBattleGridInfo gridInfo
        {
            get { return _gridInfo; }
            set { _gridInfo = value; }
        }
        private int _actionType;
        /// <summary>
        /// actionType and actionResult are raw ints with no enum in this class, so their values
        /// pass through without being checked.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"actionType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int actionType
        {
            get { return _actionType; }
            set { _actionType = value; }
        }
        private int _actionResult;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"actionResult", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int actionResult
        {
            get { return _actionResult; }
            set { _actionResult = value; }
        }
        private int _actionPlayerId = default(int);
        /// <summary>
        /// Optional with default 0. An action that omits the acting player id decodes as 0, the
        /// same as an id of 0 sent explicitly. The rival fields 6 and 7 follow the same rule.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"actionPlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int actionPlayerId
        {
            get { return _actionPlayerId; }
            set { _actionPlayerId = value; }
        }
        private int _actionPlayerScore = default(int);
        /// <summary>
        /// The score travels beside the id, so one action carries both. Decoders see 0 when the
        /// sender left it out.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"actionPlayerScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int actionPlayerScore
        {
            get { return _actionPlayerScore; }
            set { _actionPlayerScore = value; }
        }
        private int _rivalPlayerId = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"rivalPlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int rivalPlayerId
        {
            get { return _rivalPlayerId; }
            set { _rivalPlayerId = value; }
        }
        private int _rivalPlayerScore = default(int);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"rivalPlayerScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int rivalPlayerScore
        {
            get { return _rivalPlayerScore; }
            set { _rivalPlayerScore = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
#endregion
}
