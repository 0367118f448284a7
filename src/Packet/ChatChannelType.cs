/*
 * Lists the chat channels. Each ProtoEnum value matches its C# value, so each channel travels as
 * that number, 0 to 2.
 */
namespace Packet
{
    [global::ProtoBuf.ProtoContract(Name = @"ChatChannelType")]
    public enum ChatChannelType
    {
        [global::ProtoBuf.ProtoEnum(Name = @"GLOBAL", Value = 0)]
        GLOBAL = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"LEAGUE", Value = 1)]
        LEAGUE = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"PRIVATE", Value = 2)]
        PRIVATE = 2
    }
}
