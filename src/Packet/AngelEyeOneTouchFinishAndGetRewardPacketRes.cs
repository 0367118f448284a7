/*
 * Protobuf batch response with a required errorCode, a repeated int eventIds list, and two
 * repeated lists of nested responses: AngelEyeFinishPacketRes and AngelEyeGetRewardPacketRes. The
 * nested reward responses carry their own errorCode, Package and AngelEyeGrid, so a reader gets
 * one top-level code and one code per inner reward reply.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AngelEyeOneTouchFinishAndGetRewardPacketRes")]
    public class AngelEyeOneTouchFinishAndGetRewardPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// No IsPacked is set, so each int is written as its own field-2 varint; a list of three
        /// ids makes three tag-value pairs.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _eventIds = new global::System.Collections.Generic.List<int>();
        /// <summary>
        /// The two nested lists are independent: nothing here ties finishPackets[i] to
        /// rewardPackets[i] or requires them to have equal lengths.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.AngelEyeFinishPacketRes> _finishPackets = new global::System.Collections.Generic.List<global::Packet.AngelEyeFinishPacketRes>();
        private readonly global::System.Collections.Generic.List<global::Packet.AngelEyeGetRewardPacketRes> _rewardPackets = new global::System.Collections.Generic.List<global::Packet.AngelEyeGetRewardPacketRes>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(2, Name = @"eventIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> eventIds
        {
            get { return _eventIds; }
        }

        [global::ProtoBuf.ProtoMember(3, Name = @"finishPackets", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.AngelEyeFinishPacketRes> finishPackets
        {
            get { return _finishPackets; }
        }

        [global::ProtoBuf.ProtoMember(4, Name = @"rewardPackets", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.AngelEyeGetRewardPacketRes> rewardPackets
        {
            get { return _rewardPackets; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
