/*
 * Protobuf-net reply message carrying only a required 32-bit error code, which is written even
 * when it is 0.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Packet
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueAppointVicePresidentPacketRes")]
    public class LeagueAppointVicePresidentPacketRes : global::ProtoBuf.IExtensible
    {
        public LeagueAppointVicePresidentPacketRes() {}
        
        /// <summary>
        /// There is no other field, so apart from unknown fields kept in the extension object
        /// below, this code is the whole content of the reply.
        /// </summary>
        private int _errorCode;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
