/*
 * Response that pairs a nested MissionList with an errorCode. The MissionList goes on the wire as
 * a length-prefixed sub-message at tag 1, and the int errorCode goes at tag 2.
 */
using ProtoBuf;
using System;
namespace Packet
{
    [Serializable, ProtoContract(Name="ResetProgressPacketRes")]
    public class ResetProgressPacketRes : IExtensible
    {
        private MissionList _missionList;
        private int _errorCode;
        private IExtension extensionObject;
        
        /// <summary>
        /// Marked required, yet the backing field starts as null and nothing in this class assigns
        /// it, so whoever builds the response has to supply the MissionList.
        /// </summary>
        [ProtoMember(1, IsRequired=true, DataFormat=DataFormat.Default, Name="missionList")]
        public MissionList missionList
        {
            get
            {
                return this._missionList;
            }
            set
            {
                this._missionList = value;
            }
        }
        
        [ProtoMember(2, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="errorCode")]
        public int errorCode
        {
            get
            {
                return this._errorCode;
            }
            set
            {
                this._errorCode = value;
            }
        }
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
