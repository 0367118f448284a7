/*
 * Response with a required errorCode and two optional sub-messages, a Partner and a Pack named
 * partnerCrystal. The optional members carry DefaultValue(null) and IsRequired=false, so
 * protobuf-net leaves a null one off the wire. When a decoder finds such a tag absent, the
 * property stays null, so readers check both before use.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name="SummonPartnerPacketRes")]
    public class SummonPartnerPacketRes : IExtensible
    {
        private int _errorCode;
        private Partner _partner;
        private Pack _partnerCrystal;
        private IExtension extensionObject;
        
        [ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="errorCode")]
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
        
        /// <summary>
        /// Tag 2 may be present or absent, on its own or together with tag 3. Nothing here ties
        /// either sub-message to the value of errorCode.
        /// </summary>
        [DefaultValue(null), ProtoMember(2, IsRequired=false, DataFormat=DataFormat.Default, Name="partner")]
        public Partner partner
        {
            get
            {
                return this._partner;
            }
            set
            {
                this._partner = value;
            }
        }
        
        [ProtoMember(3, IsRequired=false, DataFormat=DataFormat.Default, Name="partnerCrystal")]
        [DefaultValue(null)]
        public Pack partnerCrystal
        {
            get
            {
                return this._partnerCrystal;
            }
            set
            {
                this._partnerCrystal = value;
            }
        }
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
