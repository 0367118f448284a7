/*
 * Returns an int errorCode, an int exp, an optional Acquisition item and an int vipExp as
 * protobuf-net fields 1 to 4. The three ints are required and always written. item is the only
 * optional field and is left out when it is null. GetActivityRewardPacketRes carries a similar set
 * of errorCode, Acquisition and vipExp.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetAchievementRewardPacketRes")]
    public class GetAchievementRewardPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        private int _exp;
        /// <summary>
        /// Null by default. Code that dereferences item without a null check throws whenever the
        /// sender left out tag 3.
        /// </summary>
        private global::Packet.Acquisition _item = null;
        private int _vipExp;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int exp
        {
            get { return _exp; }
            set { _exp = value; }
        }

        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"item", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Acquisition item
        {
            get { return _item; }
            set { _item = value; }
        }

        /// <summary>
        /// Field 4 comes after the optional item, but protobuf tags may arrive in any order, so
        /// decoding does not depend on item being present.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"vipExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int vipExp
        {
            get { return _vipExp; }
            set { _vipExp = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
