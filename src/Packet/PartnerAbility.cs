/*
 * Declares a message with no fields whose only role is to hold the nested ability-kind enum;
 * serializing an instance writes nothing, and unknown incoming fields go to the extension store.
 */
namespace Packet
{
    /// <summary>
    /// A partner's ability. Types.Type numbers the ability kinds 1 to 12 in the order the equipment
    /// screens list them.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PartnerAbility")]
    public class PartnerAbility : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// A static holder class, so Types.Type is reached without an instance; the enum's wire
        /// mapping comes from its own ProtoContract and ProtoEnum attributes, not from this class.
        /// </summary>
        public static class Types
        {
            /// <summary>
            /// Each ProtoEnum Value equals the C# value, so the number on the wire is the enum's
            /// int; HP, for instance, is sent as 9 and RESISTANT as 12, and reordering the members
            /// leaves these unchanged.
            /// </summary>
            [global::ProtoBuf.ProtoContract(Name = @"Type")]
            public enum Type
            {
                [global::ProtoBuf.ProtoEnum(Name = @"ATK_PHYSICAL", Value = 1)]
                ATK_PHYSICAL = 1,
                [global::ProtoBuf.ProtoEnum(Name = @"ATK_MAGIC", Value = 2)]
                ATK_MAGIC = 2,
                [global::ProtoBuf.ProtoEnum(Name = @"DEF_PHYSICAL", Value = 3)]
                DEF_PHYSICAL = 3,
                [global::ProtoBuf.ProtoEnum(Name = @"DEF_MAGIC", Value = 4)]
                DEF_MAGIC = 4,
                [global::ProtoBuf.ProtoEnum(Name = @"CRI", Value = 5)]
                CRI = 5,
                [global::ProtoBuf.ProtoEnum(Name = @"ATK_SPEED", Value = 6)]
                ATK_SPEED = 6,
                [global::ProtoBuf.ProtoEnum(Name = @"HIT", Value = 7)]
                HIT = 7,
                [global::ProtoBuf.ProtoEnum(Name = @"DODG", Value = 8)]
                DODG = 8,
                [global::ProtoBuf.ProtoEnum(Name = @"HP", Value = 9)]
                HP = 9,
                [global::ProtoBuf.ProtoEnum(Name = @"SP_MAX", Value = 10)]
                SP_MAX = 10,
                [global::ProtoBuf.ProtoEnum(Name = @"MOVE_SPEED", Value = 11)]
                MOVE_SPEED = 11,
                [global::ProtoBuf.ProtoEnum(Name = @"RESISTANT", Value = 12)]
                RESISTANT = 12
            }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
