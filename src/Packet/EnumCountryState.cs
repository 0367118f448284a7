/*
 * Declares a single member, Day, bound to wire value 0.
 */
namespace Packet
{
    [global::ProtoBuf.ProtoContract(Name = @"EnumCountryState")]
    public enum EnumCountryState
    {
        [global::ProtoBuf.ProtoEnum(Name = @"Day", Value = 0)]
        Day = 0
    }
}
