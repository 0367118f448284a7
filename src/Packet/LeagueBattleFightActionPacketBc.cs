/*
 * Protobuf-net broadcast message carrying a timestamp, an action id, a repeated list of string
 * arguments and a flag; every field except the list is required.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Packet
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleFightActionPacketBc")]
    public class LeagueBattleFightActionPacketBc : global::ProtoBuf.IExtensible
    {
        public LeagueBattleFightActionPacketBc() {}
        
        /// <summary>
        /// Required long, written as a varint even when 0; the contract fixes no unit for it.
        /// </summary>
        private long _time;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long time
        {
            get { return _time; }
            set { _time = value; }
        }
        private int _actionId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"actionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int actionId
        {
            get { return _actionId; }
            set { _actionId = value; }
        }
        /// <summary>
        /// Repeated strings with no type information: each argument is written as its own
        /// length-prefixed entry under tag 3, in list order, and interpreting them is left to the
        /// reader.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _argument = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(3, Name=@"argument", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> argument
        {
            get { return _argument; }
        }
  
        /// <summary>
        /// Bools under DataFormat.Default are written as varint 0 or 1, and since this field is
        /// required, false is still sent.
        /// </summary>
        private bool _isMyLeague;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"isMyLeague", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool isMyLeague
        {
            get { return _isMyLeague; }
            set { _isMyLeague = value; }
        }

        /// <summary>
        /// Created on demand to keep unknown fields across round trips.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
