/*
 * Protobuf-net request message holding a single required 32-bit player id, which is written even
 * when it is 0.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Packet {
    
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueAppointVicePresidentPacket")]
    public class LeagueAppointVicePresidentPacket : global::ProtoBuf.IExtensible
    {
        public LeagueAppointVicePresidentPacket() {}
        
        /// <summary>
        /// Tag 1 is the only field, and because it is required a sender that leaves it unset still
        /// sends 0.
        /// </summary>
        private int _playerId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"playerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int playerId
        {
            get { return _playerId; }
            set { _playerId = value; }
        }

        /// <summary>
        /// Keeps any fields with unknown tags across round trips.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
