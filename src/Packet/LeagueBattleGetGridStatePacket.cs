/*
 * Protobuf-net request that names one grid by a required 32-bit index, which is written even when
 * it is 0.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Packet
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueBattleGetGridStatePacket")]
    public class LeagueBattleGetGridStatePacket : global::ProtoBuf.IExtensible
    {
        public LeagueBattleGetGridStatePacket() {}
        
        /// <summary>
        /// The index goes on the wire as a varint under tag 1, while the field with the same name
        /// in LeagueBattleFlagBcPacket uses tag 3, so the two messages are not interchangeable on
        /// the wire.
        /// </summary>
        private int _gridIndex;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"gridIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int gridIndex
        {
            get { return _gridIndex; }
            set { _gridIndex = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
