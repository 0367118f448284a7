/*
 * Maps wire value 0 to SUCCESS, the only member declared.
 */
namespace Packet
{
    [global::ProtoBuf.ProtoContract(Name = @"ERROR_CODE")]
    public enum ERROR_CODE
    {
        [global::ProtoBuf.ProtoEnum(Name = @"SUCCESS", Value = 0)]
        SUCCESS = 0
    }
}
