/*
 * Represents one owned partner as a protobuf message and derives display and hint state from it by
 * querying the services reached through TeldatiaModuleManager.dataModule. The serialized fields
 * (id, level, exp, star rank, equipment, talent trees, bonding, treasure slots) feed lazily cached
 * lookups of static partner data and naked ability, which are reloaded when id, level or star rank
 * no longer match. IsShowHintInPartnerList runs a chain of checks in order (star rank, bonding,
 * free or better equipment, forging, treasures, level, talents) and returns true at the first one
 * that passes. Several checks first gate on tutorial progress and player level taken from
 * TutorialManager.Inst.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using ProtoBuf;

namespace Packet
{
    [Serializable]
    [ProtoContract(Name = "Partner")]
    public class Partner : IExtensible
    {
        public int currentBattlePower;
        public int tempPower;

        private SkillData[] _activeSkills;
        /// <summary>
        /// Cached static data for id; the detail getter reloads it when it is null or its id no
        /// longer matches.
        /// </summary>
        private PartnerData _detail;
        /// <summary>
        /// Cached naked ability for the current level and star rank; see currentNakedDetail.
        /// </summary>
        private PartnerNakedAbility _currentBaseDetail;
        private long _id;
        private int _lv;
        private int _exp;
        private int _starRank;
        private int _TalentPoint;
        private int _treasureSid;
        private int _holyTreasureSid;
        private long _getTime;
        /// <summary>
        /// Storage for protobuf fields the contract does not map, handed out through IExtensible.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// Sids of the equipped items; IsShowHintInPartnerList treats fewer than 6 entries as
        /// leaving some part open.
        /// </summary>
        private readonly List<int> _equipmentSids = new List<int>();
        private readonly List<TalentTree> _talentTrees = new List<TalentTree>();
        private readonly List<PartnerBondingDetail> _bondingDetails = new List<PartnerBondingDetail>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        public int maxExp
        {
            // Looked up on every read, not cached; IsCanUpLv subtracts exp from the same value.
            get { return TeldatiaModuleManager.dataModule.partnerService.GetMaxExpByLevel(lv); }
        }

        [JsonIgnore]
        public SkillData[] activeSkills
        {
            get { return new SkillData[0]; }
        }

        [JsonIgnore]
        public PartnerData detail
        {
            get
            {
                // Returns null instead of throwing while the data module is not set, so callers
                // must allow a null detail.
                if (TeldatiaModuleManager.dataModule == null)
                    return null;

                // Reload when nothing is cached or the cached entry belongs to another id, e.g.
                // after deserialization overwrites id; FirstOrDefault leaves _detail null when no
                // row matches, so the load is retried on the next read.
                if (_detail == null || _detail.id != id)
                {
                    PartnerData[] partnerDatas = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>();
                    _detail = partnerDatas.FirstOrDefault(x => x.id == id);
                }
                return _detail;
            }
        }

        [JsonIgnore]
        public PartnerNakedAbility currentNakedDetail
        {
            get
            {
                // The cache is keyed on level and star rank only: going from level 10 to 11
                // fetches a new ability on the next read. detail must be non-null here since its
                // id is passed on.
                if (_currentBaseDetail == null || _currentBaseDetail.level != lv || _currentBaseDetail.starRank != starRank)
                    _currentBaseDetail = TeldatiaModuleManager.dataModule.partnerService.GetPartnerNakedAbility(detail.id, lv, starRank);
                return _currentBaseDetail;
            }
        }

        public string wingModel
        {
            get
            {
                // The empty string is returned when holyTreasureSid matches no owned holy treasure
                // or its static data is missing.
                string assetId = string.Empty;
                HolyTreasure holyTreasure = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(holyTreasureSid);
                if (holyTreasure != null)
                {
                    HallowsData hallowsData = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureData(holyTreasure.holyTreasureId);
                    if (hallowsData != null)
                        assetId = hallowsData.assetId;
                }
                return assetId;
            }
        }

        /// <summary>
        /// Each check returns at once on success, so later checks such as the equipment scans run
        /// only when every earlier one failed.
        /// </summary>
        public bool IsShowHintInPartnerList()
        {
            // Star rank: only below the rank cap, and true when the owned fragment amount reaches
            // the amount required for the next rank, e.g. star rank 3 compares against the
            // requirement for 4.
            if (starRank < detail.rankMax)
            {
                Pack slice = TeldatiaModuleManager.dataModule.bagService.FindByItemId(detail.sliceItem.id);
                int nextStarRank = starRank;
                nextStarRank++;
                if (slice.amount >= TeldatiaModuleManager.dataModule.partnerService.GetPartnerReqClipAmount(nextStarRank))
                    return true;
            }

            if (IsCanUpBondingLv())
                return true;

            // Equipment whose lock type matches this partner's job type, then narrowed to items
            // that are unworn or worn by this partner.
            List<Equipment> usableEquipments = TeldatiaModuleManager.dataModule.equipService.Equipments
                .Where(x => x.detail.lockType == detail.jobType.id)
                .ToList();
            for (int i = 0; i < usableEquipments.Count; i++)
            {
                Partner user = TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(usableEquipments[i].sid);
                if (user != null && user.id != id)
                {
                    // Removing at i shifts the next item into slot i, so i-- makes the loop
                    // revisit that index instead of skipping an item.
                    usableEquipments.Remove(usableEquipments[i]);
                    i--;
                }
            }

            // With fewer than 6 sids, any usable item whose equipPart differs from every worn
            // item's part means an open part could be filled.
            if (equipmentSids.Count < 6)
            {
                List<Equipment> freePartEquipments = usableEquipments
                    .Where(x => x.detail.lockType == detail.jobType.id)
                    .ToList();
                for (int i = 0; i < equipmentSids.Count; i++)
                {
                    Equipment equipped = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(equipmentSids[i]);
                    if (equipped == null)
                        continue;
                    // Each worn item strips its part from the candidates; an sid with no matching
                    // owned equipment is skipped.
                    freePartEquipments = freePartEquipments
                        .Where(x => !(x.detail.equipPart == equipped.detail.equipPart))
                        .ToList();
                }
                if (freePartEquipments.Count > 0)
                    return true;
            }

            IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
            // Per worn item: true if it can be forged or evolved, or if a usable item for the same
            // part beats it once equipment change is unlocked.
            for (int i = 0; i < equipmentSids.Count; i++)
            {
                Equipment equipped = equipService.GetMyEquipment(equipmentSids[i]);
                if (equipped == null)
                    break;

                if (equipped.IsCanForge() || equipped.IsCanEvolve())
                    return true;

                int equipPowerLevel = equipService.GetEquipPowerLevel(equipped.detail, equipped.forgeLv);
                // A candidate wins on a higher power level or on a higher rarity alone; the worn
                // item itself has equal values and is not counted.
                List<Equipment> betterEquipments = usableEquipments
                    .Where(x => x.detail.equipPart == equipped.detail.equipPart
                                && (equipService.GetEquipPowerLevel(x.detail, x.forgeLv) > equipPowerLevel
                                    || x.detail.rare > equipped.detail.rare))
                    .ToList();
                // Unlock needs both tutorial progress and player level at or above
                // equipChangeCondition.
                bool isEquipChangeOpen = TeldatiaModuleManager.dataModule.tutorialService.progress >= TutorialManager.Inst.equipChangeCondition.progress
                                         && TeldatiaModuleManager.dataModule.playerService.Level >= TutorialManager.Inst.equipChangeCondition.level;
                if (betterEquipments.Count > 0 && isEquipChangeOpen)
                    return true;
            }

            // Runs only when treasureSid resolves to no owned treasure; then any treasure
            // exclusive to this job type that has no user is enough.
            Treasure treasure = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(treasureSid);
            if (treasure == null)
            {
                List<Treasure> freeTreasures = TeldatiaModuleManager.dataModule.treasureService.Treasures
                    .Where(x => x.detail.exclusivePartner != null && x.detail.exclusivePartner.jobType.id == detail.jobType.id)
                    .ToList();
                for (int i = 0; i < freeTreasures.Count; i++)
                {
                    // Same step-back removal as in the equipment loop.
                    if (TeldatiaModuleManager.dataModule.treasureService.GetTreasureUser(freeTreasures[i].id) != null)
                    {
                        freeTreasures.Remove(freeTreasures[i]);
                        i--;
                    }
                }
                if (freeTreasures.Count > 0)
                    return true;
            }

            // Holy treasures have no job filter: any owned one without a user counts when this
            // partner holds none.
            HolyTreasure holyTreasure = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(holyTreasureSid);
            if (holyTreasure == null)
            {
                List<HolyTreasure> freeHolyTreasures = new List<HolyTreasure>();
                freeHolyTreasures.AddRange(TeldatiaModuleManager.dataModule.holyTreasureService.HolyTreasures);
                for (int i = 0; i < freeHolyTreasures.Count; i++)
                {
                    if (TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureUser(freeHolyTreasures[i].id) != null)
                    {
                        freeHolyTreasures.Remove(freeHolyTreasures[i]);
                        i--;
                    }
                }
                if (freeHolyTreasures.Count > 0)
                    return true;
            }

            // Level and talent checks come last; false is returned only when every earlier check
            // also failed.
            if (IsCanUpLv())
                return true;

            if (IsCanUpTalentLv() || IsCanUpTalentStarRank())
                return true;

            return false;
        }

        /// <summary>
        /// Needs bonding unlocked by tutorial progress and player level; then true if any of the
        /// three bonding groups that is non-empty has its next step within reach.
        /// </summary>
        public bool IsCanUpBondingLv()
        {
            if (TeldatiaModuleManager.dataModule.tutorialService.progress < TutorialManager.Inst.partnerBondingCondition.progress
                || TeldatiaModuleManager.dataModule.playerService.Level < TutorialManager.Inst.partnerBondingCondition.level)
                return false;

            if (detail.bondingGroup1 != null && detail.bondingGroup1.Length > 0 && CheckPartnerBonding(detail.bondingGroup1))
                return true;
            if (detail.bondingGroup2 != null && detail.bondingGroup2.Length > 0 && CheckPartnerBonding(detail.bondingGroup2))
                return true;
            if (detail.bondingGroup3 != null && detail.bondingGroup3.Length > 0 && CheckPartnerBonding(detail.bondingGroup3))
                return true;

            return false;
        }

        /// <summary>
        /// bondingDatas holds one group's steps; its first entry supplies the member partners and
        /// the group id for all of them. Each filled partner slot must be owned, then the step
        /// after the current section must exist, meet its three level conditions and cost no more
        /// than the player's money.
        /// </summary>
        private bool CheckPartnerBonding(BondingData[] bondingDatas)
        {
            PartnerData partnerData1 = bondingDatas[0].partner1;
            PartnerData partnerData2 = bondingDatas[0].partner2;
            PartnerData partnerData3 = bondingDatas[0].partner3;
            Partner partner1 = null;
            Partner partner2 = null;
            Partner partner3 = null;

            if (partnerData1 != null)
                partner1 = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerData1.id);
            if (partnerData2 != null)
                partner2 = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerData2.id);
            if (partnerData3 != null)
                partner3 = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerData3.id);

            bool hasAllPartners = true;
            if (partnerData1 != null && partner1 == null)
                hasAllPartners = false;
            if (partnerData2 != null && partner2 == null)
                hasAllPartners = false;
            if (partnerData3 != null && partner3 == null)
                hasAllPartners = false;

            if (!hasAllPartners)
                return false;

            // No bonding detail for this group means no section is reached yet, so the next
            // section is 1; a detail at section 2 looks for sequence 3.
            PartnerBondingDetail bondingDetail = bondingDetails.FirstOrDefault(x => x.bondingId == bondingDatas[0].group);
            int nextSection = 1;
            if (bondingDetail != null)
            {
                nextSection = bondingDetail.section;
                nextSection++;
            }

            BondingData nextBonding = bondingDatas.FirstOrDefault(x => x.sequence == nextSection);
            // No step with that sequence means the group has no further step.
            if (nextBonding == null)
                return false;

            // An empty slot is given the max knight level, so its level condition is met for any
            // condition up to that cap.
            int lv1 = partner1 != null ? partner1.lv : Convert.ToInt32(ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL));
            int lv2 = partner2 != null ? partner2.lv : Convert.ToInt32(ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL));
            int lv3 = partner3 != null ? partner3.lv : Convert.ToInt32(ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL));
            if (lv1 < nextBonding.levelCondition1 || lv2 < nextBonding.levelCondition2 || lv3 < nextBonding.levelCondition3)
                return false;

            int cost = nextBonding.bondingLevelCost;
            // A cost equal to the player's money still passes; only a larger cost fails.
            if (cost > TeldatiaModuleManager.dataModule.playerService.Money)
                return false;

            return true;
        }

        /// <summary>
        /// Gated on partnerStrengthenCondition, the max knight level and the player's level; then
        /// sums exp from the EXP books in the bag until the total covers the exp missing to the
        /// next level.
        /// </summary>
        public bool IsCanUpLv()
        {
            if (TeldatiaModuleManager.dataModule.playerService.Level < TutorialManager.Inst.partnerStrengthenCondition.level
                || TeldatiaModuleManager.dataModule.tutorialService.progress < TutorialManager.Inst.partnerStrengthenCondition.progress)
                return false;

            if (lv >= ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL))
                return false;

            // Exp still missing at this level, e.g. a level max of 500 with exp 320 needs 180.
            int needExp = TeldatiaModuleManager.dataModule.partnerService.GetMaxExpByLevel(lv) - exp;
            // A partner whose level equals the player's level reports false whatever books are
            // held.
            if (lv == TeldatiaModuleManager.dataModule.playerService.Level)
                return false;

            int totalExp = 0;
            List<Pack> expBooks = TeldatiaModuleManager.dataModule.bagService.items
                .Where(x => x.detail.type == (int)Constants.ItemType.EXP)
                .ToList();
            for (int i = 0; i < expBooks.Count; i++)
            {
                int bookExp = 0;
                // value2 selects the book tier 1 to 8, each tier's exp coming from its own
                // parameter; any other value gives 0, so that book adds nothing.
                switch (expBooks[i].detail.value2)
                {
                    case 1:
                        bookExp = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV1));
                        break;
                    case 2:
                        bookExp = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV2));
                        break;
                    case 3:
                        bookExp = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV3));
                        break;
                    case 4:
                        bookExp = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV4));
                        break;
                    case 5:
                        bookExp = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV5));
                        break;
                    case 6:
                        bookExp = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV6));
                        break;
                    case 7:
                        bookExp = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV7));
                        break;
                    case 8:
                        bookExp = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXPBOOK_COST_LV8));
                        break;
                }
                // Whole stacks count: 3 books of a tier worth 100 add 300. The loop returns as
                // soon as the running total reaches needExp.
                totalExp += bookExp * expBooks[i].amount;
                if (totalExp >= needExp)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Needs the talent tree unlocked and at least one partner crystal; then true for the first
        /// tree whose partner level requirement and crystal cost for raising it from its current lv
        /// are both met.
        /// </summary>
        public bool IsCanUpTalentLv()
        {
            if (TeldatiaModuleManager.dataModule.playerService.Level < TutorialManager.Inst.talentTreeCondition.level
                || TeldatiaModuleManager.dataModule.tutorialService.progress < TutorialManager.Inst.talentTreeCondition.progress)
                return false;

            int crystalAmount = TeldatiaModuleManager.dataModule.bagService.FindByItemId(detail.partnerCrystal.id).amount;
            if (crystalAmount <= 0)
                return false;

            ITalentService talentService = TeldatiaModuleManager.dataModule.talentService;
            for (int i = 0; i < talentTrees.Count; i++)
            {
                TalentTree tree = talentTrees[i];
                if (lv >= talentService.GetUpTalentLvRequestPartnerLv(id, tree.sequence, tree.lv)
                    && crystalAmount >= talentService.GetUpTalentLvCostData(id, tree.sequence, tree.lv).costPoint)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A tree qualifies when its lv is above 0, the partner's star rank is above the tree's
        /// star rank (e.g. partner rank 4, tree rank 2), and the player's money covers the coin
        /// cost for raising it from that rank.
        /// </summary>
        public bool IsCanUpTalentStarRank()
        {
            if (TeldatiaModuleManager.dataModule.playerService.Level < TutorialManager.Inst.talentTreeCondition.level
                || TeldatiaModuleManager.dataModule.tutorialService.progress < TutorialManager.Inst.talentTreeCondition.progress)
                return false;

            ITalentService talentService = TeldatiaModuleManager.dataModule.talentService;
            for (int i = 0; i < talentTrees.Count; i++)
            {
                TalentTree tree = talentTrees[i];
                if (tree.lv <= 0)
                    continue;

                if (starRank > tree.starRank)
                {
                    TalentRankUpCostData costData = talentService.GetUpTalentStarRankCostData(id, tree.sequence, tree.starRank);
                    if (TeldatiaModuleManager.dataModule.playerService.Money >= costData.coinCost)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Static partner id; detail, talent lookups and naked ability are all keyed on it.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = "id", DataFormat = DataFormat.TwosComplement)]
        public long id
        {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = "lv", DataFormat = DataFormat.TwosComplement)]
        public int lv
        {
            get { return _lv; }
            set { _lv = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = "exp", DataFormat = DataFormat.TwosComplement)]
        public int exp
        {
            get { return _exp; }
            set { _exp = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = "starRank", DataFormat = DataFormat.TwosComplement)]
        public int starRank
        {
            get { return _starRank; }
            set { _starRank = value; }
        }

        [ProtoMember(5, Name = "equipmentSids", DataFormat = DataFormat.TwosComplement)]
        public List<int> equipmentSids
        {
            get { return _equipmentSids; }
        }

        [ProtoMember(6, Name = "talentTrees", DataFormat = DataFormat.Default)]
        public List<TalentTree> talentTrees
        {
            get { return _talentTrees; }
        }

        [ProtoMember(7, IsRequired = true, Name = "TalentPoint", DataFormat = DataFormat.TwosComplement)]
        public int TalentPoint
        {
            get { return _TalentPoint; }
            set { _TalentPoint = value; }
        }

        /// <summary>
        /// Optional with default 0, so protobuf-net reads 0 when the field is absent; the treasure
        /// check runs when this resolves to no owned treasure.
        /// </summary>
        [ProtoMember(8, IsRequired = false, Name = "treasureSid", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(0)]
        public int treasureSid
        {
            get { return _treasureSid; }
            set { _treasureSid = value; }
        }

        [DefaultValue(0)]
        [ProtoMember(9, IsRequired = false, Name = "holyTreasureSid", DataFormat = DataFormat.TwosComplement)]
        public int holyTreasureSid
        {
            get { return _holyTreasureSid; }
            set { _holyTreasureSid = value; }
        }

        /// <summary>
        /// CheckPartnerBonding matches bondingId against a group id and reads its section as the
        /// progress reached.
        /// </summary>
        [ProtoMember(10, Name = "bondingDetails", DataFormat = DataFormat.Default)]
        public List<PartnerBondingDetail> bondingDetails
        {
            get { return _bondingDetails; }
        }

        [ProtoMember(11, IsRequired = true, Name = "getTime", DataFormat = DataFormat.TwosComplement)]
        public long getTime
        {
            get { return _getTime; }
            set { _getTime = value; }
        }
    }
}
