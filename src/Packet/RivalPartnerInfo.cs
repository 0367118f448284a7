/*
 * Bundles five repeated collections (partners, equipments, treasures, holy treasures and league
 * researches) with one required starSum, for transport by protobuf-net. Each list is a readonly
 * field created up front and exposed without a setter, so the decoder fills it in place and
 * consumers never get null. Nothing in this class links an Equipment entry to a Partner entry, or
 * any list to another, so the receiver decides how entries relate.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
namespace Packet
{
    [ProtoContract(Name="RivalPartnerInfo"), Serializable]
    public class RivalPartnerInfo : IExtensible
    {
        private int _starSum;
        private IExtension extensionObject;
        /// <summary>
        /// Repeated members use DataFormat.Default without packing, so each element goes on the
        /// wire as its own length-prefixed sub-message under the same tag.
        /// </summary>
        private readonly List<Partner> _partnerDatas = new List<Partner>();
        private readonly List<Equipment> _equipments = new List<Equipment>();
        private readonly List<Treasure> _treasures = new List<Treasure>();
        private readonly List<HolyTreasure> _holyTreasures = new List<HolyTreasure>();
        private readonly List<LeagueResearch> _leagueResearchs = new List<LeagueResearch>();
        
        [ProtoMember(1, DataFormat=DataFormat.Default, Name="partnerDatas")]
        public List<Partner> partnerDatas
        {
            get
            {
                return this._partnerDatas;
            }
        }
        
        [ProtoMember(2, DataFormat=DataFormat.Default, Name="equipments")]
        public List<Equipment> equipments
        {
            get
            {
                return this._equipments;
            }
        }
        
        [ProtoMember(3, DataFormat=DataFormat.Default, Name="treasures")]
        public List<Treasure> treasures
        {
            get
            {
                return this._treasures;
            }
        }
        
        [ProtoMember(4, DataFormat=DataFormat.Default, Name="holyTreasures")]
        public List<HolyTreasure> holyTreasures
        {
            get
            {
                return this._holyTreasures;
            }
        }
        
        /// <summary>
        /// The only scalar, placed at tag 5 between the lists by tag number. Because it is
        /// required, it is written even when the value is zero.
        /// </summary>
        [ProtoMember(5, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="starSum")]
        public int starSum
        {
            get
            {
                return this._starSum;
            }
            set
            {
                this._starSum = value;
            }
        }
        
        [ProtoMember(6, DataFormat=DataFormat.Default, Name="leagueResearchs")]
        public List<LeagueResearch> leagueResearchs
        {
            get
            {
                return this._leagueResearchs;
            }
        }
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
