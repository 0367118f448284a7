/*
 * Returns four required int states as protobuf-net fields 1 to 4: commanderState,
 * dailyRewardState, everydayState and lifelongState. None of them is tied to an enum here, so any
 * int decodes unchanged. Each one is written even when it is 0.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetAchievementStatePacketRes")]
    public class GetAchievementStatePacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The tag numbers fix each field's identity on the wire, not the order of declaration. A
        /// new state needs an unused number and must never reuse 1 to 4.
        /// </summary>
        private int _commanderState;
        private int _dailyRewardState;
        private int _everydayState;
        private int _lifelongState;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"commanderState", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int commanderState
        {
            get { return _commanderState; }
            set { _commanderState = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"dailyRewardState", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int dailyRewardState
        {
            get { return _dailyRewardState; }
            set { _dailyRewardState = value; }
        }

        /// <summary>
        /// Plain varint encoding: a value from 0 to 127 takes one payload byte, while a negative
        /// value takes ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"everydayState", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int everydayState
        {
            get { return _everydayState; }
            set { _everydayState = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"lifelongState", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int lifelongState
        {
            get { return _lifelongState; }
            set { _lifelongState = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
