/*
 * Protobuf enum whose values 0, 1 and 2 are what is sent on the wire, so they must stay fixed.
 */
namespace Packet
{
    [global::ProtoBuf.ProtoContract(Name = @"ActivityDetailType")]
    public enum ActivityDetailType
    {
        [global::ProtoBuf.ProtoEnum(Name = @"UnFinished", Value = 0)]
        UnFinished = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"Finished", Value = 1)]
        Finished = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"Received", Value = 2)]
        Received = 2
    }
}
