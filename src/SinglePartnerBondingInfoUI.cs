/*
 * Displays one bonding group for a partner and lets the player raise it by one tier.
 * UpdateBondingInfo takes the tier rows of a group and reads the three bonded partners and the
 * group id from row 0. It finds the partner's detail record for that group and shows either a
 * not-yet-opened view, where the next tier is sequence 1, or a current-tier view. It then shows
 * the ability bonuses plus the level requirement or coin cost of the next tier. The button handler
 * sends an upgrade request; on success the response handler updates money and the detail record
 * locally, plays the ability animation and calls UpdateBondingInfo again, with the partner, rows
 * and chosen tier kept in fields between these calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;

public class SinglePartnerBondingInfoUI : MonoBehaviour
{
    [SerializeField]
    private UILabel bondingName;

    [SerializeField]
    private GameObject currentBondingLvObject;

    [SerializeField]
    private UILabel currentBondingLv;

    [SerializeField]
    private GameObject maxHintObject;

    [SerializeField]
    private GameObject bondingNotOpenHintObject;

    [SerializeField]
    private GameObject nextBondingLvObject;

    [SerializeField]
    private UILabel nextBondingLv;

    [SerializeField]
    private GameObject upBondingLvObject;

    [SerializeField]
    private UILabel costCoin;

    [SerializeField]
    private UIButton bondingButton;

    [SerializeField]
    private GameObject remindObject;

    [SerializeField]
    private GameObject abilityTitle;

    [SerializeField]
    private GameObject nothingOfAbilityHint;

    [SerializeField]
    private List<SingleBondingPartnerUI> bondingPartnerUIs = new List<SingleBondingPartnerUI>();

    [SerializeField]
    private List<UILabel> abilityNames = new List<UILabel>();

    [SerializeField]
    private List<UILabel> abilityValues = new List<UILabel>();

    /// <summary>
    /// Partner whose bonding is shown; set by UpdateBondingInfo and read by the click and response
    /// handlers.
    /// </summary>
    private Partner partner;

    /// <summary>
    /// Tier rows of one group, matched to the detail record by sequence; row 0 also supplies the
    /// group id and the three bonded partners.
    /// </summary>
    private BondingData[] bondingDatas;

    /// <summary>
    /// Tier chosen at click time; the response handler deducts its cost, so it must be set before
    /// the request is sent.
    /// </summary>
    private BondingData tempBondingData;

    public void UpdateBondingInfo(Partner partner_, BondingData[] bondingDatas_)
    {
        // With no rows the method returns before storing the arguments or binding the button, so
        // the fields keep whatever an earlier call left.
        if (bondingDatas_ == null || bondingDatas_.Length <= 0)
        {
            bondingNotOpenHintObject.SetActive(true);
            currentBondingLvObject.SetActive(false);
            upBondingLvObject.SetActive(false);
            maxHintObject.SetActive(false);
            return;
        }

        partner = partner_;
        bondingDatas = bondingDatas_;
        PartnerData partnerData = bondingDatas_[0].partner1;
        PartnerData partnerData2 = bondingDatas_[0].partner2;
        PartnerData partnerData3 = bondingDatas_[0].partner3;
        // bondingPartnerUIs needs at least three entries; each gets its slot's partner data, which
        // may be null.
        bondingPartnerUIs[0].SetBondingPartner(partnerData);
        bondingPartnerUIs[1].SetBondingPartner(partnerData2);
        bondingPartnerUIs[2].SetBondingPartner(partnerData3);
        Partner partner1 = null;
        Partner partner2 = null;
        Partner partner3 = null;
        if (partnerData != null)
            partner1 = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerData.id);
        if (partnerData2 != null)
            partner2 = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerData2.id);
        if (partnerData3 != null)
            partner3 = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerData3.id);
        // A slot with no partner data counts as filled; a slot with data fails only when the
        // player does not own that partner.
        bool foundAllPartner = true;
        if (partnerData != null && partner1 == null)
            foundAllPartner = false;
        if (partnerData2 != null && partner2 == null)
            foundAllPartner = false;
        if (partnerData3 != null && partner3 == null)
            foundAllPartner = false;
        // The detail record for this group holds the reached tier in section; no record means no
        // tier has been reached yet.
        PartnerBondingDetail partnerBondingDetail_ = partner_.bondingDetails.FirstOrDefault(x => x.bondingId == bondingDatas_[0].group);
        if (partnerBondingDetail_ == null)
        {
            bondingNotOpenHintObject.SetActive(true);
            maxHintObject.SetActive(false);
            currentBondingLvObject.SetActive(false);
            // Without a record the next tier is the row with sequence 1.
            int nextSection_ = 1;
            BondingData bondingData = bondingDatas_.FirstOrDefault(x => x.sequence == nextSection_);
            // When a bonded partner is not owned, the level requirement is shown instead of the
            // cost, whatever the levels are.
            if (foundAllPartner)
            {
                if (bondingData != null)
                {
                    // An empty slot is given the maximum knight level so its condition passes;
                    // e.g. with partner3 absent and a cap of 60, partner3Lv is 60 and any
                    // levelCondition3 up to 60 is met.
                    int partner1Lv = ((partner1 != null) ? partner1.lv : Convert.ToInt32(ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL)));
                    int partner2Lv = ((partner2 != null) ? partner2.lv : Convert.ToInt32(ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL)));
                    int partner3Lv = ((partner3 != null) ? partner3.lv : Convert.ToInt32(ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL)));
                    if (partner1Lv >= bondingData.levelCondition1 && partner2Lv >= bondingData.levelCondition2 && partner3Lv >= bondingData.levelCondition3)
                    {
                        upBondingLvObject.SetActive(true);
                        // The reminder shows only when the player's money covers the cost; the
                        // same comparison picks which color tag goes before the cost text.
                        remindObject.SetActive(bondingData.bondingLevelCost <= TeldatiaModuleManager.dataModule.playerService.Money);
                        nextBondingLvObject.SetActive(false);
                        if (TeldatiaModuleManager.dataModule.playerService.Money >= bondingData.bondingLevelCost)
                        {
                            costCoin.text = "[FFFFFF]";
                        }
                        else
                        {
                            costCoin.text = "[FF0000]";
                        }

                        // The cost number is appended after the color tag chosen above.
                        costCoin.text += bondingData.bondingLevelCost;
                    }
                    else
                    {
                        upBondingLvObject.SetActive(false);
                        nextBondingLvObject.SetActive(true);
                        // Only the first partner's level requirement is shown as the next level.
                        nextBondingLv.text = bondingData.levelCondition1.ToString();
                    }

                    bondingName.text = bondingData.bondingName;
                }
            }
            else
            {
                upBondingLvObject.SetActive(false);
                nextBondingLvObject.SetActive(true);
                if (bondingData != null)
                {
                    nextBondingLv.text = bondingData.levelCondition1.ToString();
                    bondingName.text = bondingData.bondingName;
                }
                else
                {
                    costCoin.text = "0";
                }
            }

            if (bondingData != null)
            {
                // Only stats above zero are listed, in a fixed order, and each key is added at
                // most once.
                Dictionary<int, float> abilities = new Dictionary<int, float>();
                if (bondingData.physicalAtk > 0)
                {
                    abilities.Add(PartnerData.PHYSICAL_ATK, bondingData.physicalAtk);
                }

                if (bondingData.magicAtk > 0)
                {
                    abilities.Add(PartnerData.MAGIC_ATK, bondingData.magicAtk);
                }

                if (bondingData.physicalDef > 0)
                {
                    abilities.Add(PartnerData.PHYSICAL_DEF, bondingData.physicalDef);
                }

                if (bondingData.magicDef > 0)
                {
                    abilities.Add(PartnerData.MAGIC_DEF, bondingData.magicDef);
                }

                if (bondingData.cri > 0)
                {
                    abilities.Add(PartnerData.CRI, bondingData.cri);
                }

                if (bondingData.atkSpeed > 0)
                {
                    abilities.Add(PartnerData.ATK_SPEED, bondingData.atkSpeed);
                }

                if (bondingData.hit > 0)
                {
                    abilities.Add(PartnerData.HIT, bondingData.hit);
                }

                if (bondingData.dodge > 0)
                {
                    abilities.Add(PartnerData.DODGE, bondingData.dodge);
                }

                if (bondingData.hp > 0)
                {
                    abilities.Add(PartnerData.HP, bondingData.hp);
                }

                if (bondingData.sp > 0)
                {
                    abilities.Add(PartnerData.SP_MAX, bondingData.sp);
                }

                if (bondingData.moveSpeed > 0)
                {
                    abilities.Add(PartnerData.MOVE_SPEED, bondingData.moveSpeed);
                }

                if (bondingData.resistant > 0)
                {
                    abilities.Add(PartnerData.RESISTANT, bondingData.resistant);
                }

                if (abilities.Count >= 0)
                {
                    int labelIndex = 0;
                    // Labels are filled one per listed stat, so abilityNames and abilityValues
                    // need at least as many entries as there are non-zero stats.
                    foreach (int key in abilities.Keys)
                    {
                        abilityNames[labelIndex].text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(key);
                        abilityValues[labelIndex].text = abilities[key].ToString();
                        labelIndex++;
                    }
                }
            }
        }
        else
        {
            bondingNotOpenHintObject.SetActive(false);
            currentBondingLvObject.SetActive(true);
            // The current tier is the row whose sequence equals the reached section, e.g. section
            // 2 picks the row with sequence 2 and the next tier is sequence 3.
            BondingData currentBondingData = bondingDatas_.FirstOrDefault(x => x.sequence == partnerBondingDetail_.section);
            if (currentBondingData != null)
            {
                Dictionary<int, float> abilities = new Dictionary<int, float>();
                if (currentBondingData.physicalAtk > 0)
                {
                    abilities.Add(PartnerData.PHYSICAL_ATK, currentBondingData.physicalAtk);
                }

                if (currentBondingData.magicAtk > 0)
                {
                    abilities.Add(PartnerData.MAGIC_ATK, currentBondingData.magicAtk);
                }

                if (currentBondingData.physicalDef > 0)
                {
                    abilities.Add(PartnerData.PHYSICAL_DEF, currentBondingData.physicalDef);
                }

                if (currentBondingData.magicDef > 0)
                {
                    abilities.Add(PartnerData.MAGIC_DEF, currentBondingData.magicDef);
                }

                if (currentBondingData.cri > 0)
                {
                    abilities.Add(PartnerData.CRI, currentBondingData.cri);
                }

                if (currentBondingData.atkSpeed > 0)
                {
                    abilities.Add(PartnerData.ATK_SPEED, currentBondingData.atkSpeed);
                }

                if (currentBondingData.hit > 0)
                {
                    abilities.Add(PartnerData.HIT, currentBondingData.hit);
                }

                if (currentBondingData.dodge > 0)
                {
                    abilities.Add(PartnerData.DODGE, currentBondingData.dodge);
                }

                if (currentBondingData.hp > 0)
                {
                    abilities.Add(PartnerData.HP, currentBondingData.hp);
                }

                if (currentBondingData.sp > 0)
                {
                    abilities.Add(PartnerData.SP_MAX, currentBondingData.sp);
                }

                if (currentBondingData.moveSpeed > 0)
                {
                    abilities.Add(PartnerData.MOVE_SPEED, currentBondingData.moveSpeed);
                }

                if (currentBondingData.resistant > 0)
                {
                    abilities.Add(PartnerData.RESISTANT, currentBondingData.resistant);
                }

                if (abilities.Count >= 0)
                {
                    int labelIndex = 0;
                    foreach (int key in abilities.Keys)
                    {
                        abilityNames[labelIndex].text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(key);
                        abilityValues[labelIndex].text = abilities[key].ToString();
                        labelIndex++;
                    }
                }

                bondingName.text = currentBondingData.bondingName;
                currentBondingLv.text = currentBondingData.levelCondition1.ToString();
            }

            int nextSection_ = partnerBondingDetail_.section;
            nextSection_++;
            BondingData nextBondingData = bondingDatas_.FirstOrDefault(x => x.sequence == nextSection_);
            if (nextBondingData != null)
            {
                // The max hint appears when the next tier needs a level above the knight level
                // cap, so it cannot be reached; the requirement view below is shown only in the
                // opposite case.
                maxHintObject.SetActive(nextBondingData.levelCondition1 > ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL));
                int partner1Lv = ((partner1 != null) ? partner1.lv : Convert.ToInt32(ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL)));
                int partner2Lv = ((partner2 != null) ? partner2.lv : Convert.ToInt32(ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL)));
                int partner3Lv = ((partner3 != null) ? partner3.lv : Convert.ToInt32(ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL)));
                // All three partners must meet their own condition; empty slots pass through the
                // cap substitution above.
                if (partner1Lv >= nextBondingData.levelCondition1 && partner2Lv >= nextBondingData.levelCondition2 && partner3Lv >= nextBondingData.levelCondition3)
                {
                    upBondingLvObject.SetActive(true);
                    remindObject.SetActive(nextBondingData.bondingLevelCost <= TeldatiaModuleManager.dataModule.playerService.Money);
                    nextBondingLvObject.SetActive(false);
                    if (TeldatiaModuleManager.dataModule.playerService.Money >= nextBondingData.bondingLevelCost)
                    {
                        costCoin.text = "[FFFFFF]";
                    }
                    else
                    {
                        costCoin.text = "[FF0000]";
                    }

                    costCoin.text += nextBondingData.bondingLevelCost;
                }
                else
                {
                    upBondingLvObject.SetActive(false);
                    nextBondingLvObject.SetActive(nextBondingData.levelCondition1 <= ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL));
                    nextBondingLv.text = nextBondingData.levelCondition1.ToString();
                }
            }
            else
            {
                // No row follows the reached section, so the group is at its last tier: the max
                // hint shows and the upgrade view is hidden.
                currentBondingLvObject.SetActive(true);
                currentBondingLv.text = currentBondingData.levelCondition1.ToString();
                maxHintObject.SetActive(true);
                bondingNotOpenHintObject.SetActive(false);
                upBondingLvObject.SetActive(false);
            }
        }

        // EventDelegate.Set replaces the button's handlers, so repeated refreshes leave a single
        // handler bound.
        EventDelegate.Set(bondingButton.onClick, OnUpPartnerBondingButtonClicked);
    }

    /// <summary>
    /// Repeats the ownership check of UpdateBondingInfo from the stored rows, since partners may
    /// have changed since the view was drawn, and returns without a message when a bonded partner
    /// is not owned.
    /// </summary>
    private void OnUpPartnerBondingButtonClicked()
    {
        PartnerData partnerData = bondingDatas[0].partner1;
        PartnerData partnerData2 = bondingDatas[0].partner2;
        PartnerData partnerData3 = bondingDatas[0].partner3;
        bondingPartnerUIs[0].SetBondingPartner(partnerData);
        bondingPartnerUIs[1].SetBondingPartner(partnerData2);
        bondingPartnerUIs[2].SetBondingPartner(partnerData3);
        Partner partner1 = null;
        Partner partner2 = null;
        Partner partner3 = null;
        if (partnerData != null)
            partner1 = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerData.id);
        if (partnerData2 != null)
            partner2 = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerData2.id);
        if (partnerData3 != null)
            partner3 = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerData3.id);
        bool foundAllPartner = true;
        if (partnerData != null && partner1 == null)
            foundAllPartner = false;
        if (partnerData2 != null && partner2 == null)
            foundAllPartner = false;
        if (partnerData3 != null && partner3 == null)
            foundAllPartner = false;
        if (!foundAllPartner)
            return;
        PartnerBondingDetail partnerBondingDetail = this.partner.bondingDetails.FirstOrDefault(x => x.bondingId == bondingDatas[0].group);
        // The next tier is computed as in the display: sequence 1 without a record, otherwise
        // section plus one.
        int nextSection_ = 1;
        if (partnerBondingDetail != null)
        {
            nextSection_ = partnerBondingDetail.section;
            nextSection_++;
        }

        // Kept in a field because the response handler needs its cost after the request returns.
        tempBondingData = bondingDatas.FirstOrDefault(x => x.sequence == nextSection_);
        int bondingLevelCost = tempBondingData.bondingLevelCost;
        // When the cost exceeds the player's money, a guide window with three shortcut systems
        // opens and no request is sent.
        if (bondingLevelCost > TeldatiaModuleManager.dataModule.playerService.Money)
        {
            GuideWindow.OpenByResources(string.Empty, TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_NOT_ENOUGH_MONEY_CONTENT"),
                new List<SystemIdEnum> { SystemIdEnum.MONEY_WINDOW, SystemIdEnum.DAILY_MISSION, SystemIdEnum.ANGEL_EYE });
            return;
        }
        // The request names the partner and the group; the result arrives in
        // OnReceiveUpPartnerBondingPacketRes.
        View.SendPacketToServer<UpPartnerBondingPacketRes>(new UpPartnerBondingPacket
        {
            partnerId = this.partner.id,
            bondingId = bondingDatas[0].group
        }, OnReceiveUpPartnerBondingPacketRes, true);
    }

    /// <summary>
    /// Applies a successful upgrade locally; any non-zero error code leaves everything unchanged.
    /// </summary>
    private void OnReceiveUpPartnerBondingPacketRes(UpPartnerBondingPacketRes packetRes_)
    {
        int errorCode = packetRes_.errorCode;
        if (errorCode != 0)
            return;

        // Money is reduced by the cost stored at click time, so this handler depends on
        // tempBondingData having been set before the request.
        TeldatiaModuleManager.dataModule.playerService.Money -= tempBondingData.bondingLevelCost;
        // Abilities and battle power are read before the section changes and again after, giving
        // the animation its before and after values.
        PartnerTotalAbility myPartnerTotalAbility = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(partner);
        Dictionary<int, int> partnerAbilitiesDictionary = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilitiesDictionary(myPartnerTotalAbility);
        int battlePower = myPartnerTotalAbility.battlePower;
        PartnerBondingDetail partnerBondingDetail = partner.bondingDetails.FirstOrDefault(x => x.bondingId == bondingDatas[0].group);
        // A first upgrade creates the record at section 1, matching the sequence 1 tier the
        // display offered; later upgrades add one to the section.
        if (partnerBondingDetail == null)
        {
            partner.bondingDetails.Add(new PartnerBondingDetail
            {
                bondingId = bondingDatas[0].group,
                section = 1
            });
        }
        else
        {
            partnerBondingDetail.section++;
        }

        myPartnerTotalAbility = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(partner);
        Dictionary<int, int> newPartnerAbilitiesDictionary = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilitiesDictionary(myPartnerTotalAbility);
        int newBattlePower = myPartnerTotalAbility.battlePower;
        // Marks the partner in the partner service's sync list after the local change.
        TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(partner.id);
        AbilityUpgradeAnimationController.Inst.OpenAbilityUpgradeAnimationWithBattlePower(partnerAbilitiesDictionary, newPartnerAbilitiesDictionary, battlePower, newBattlePower);
        // Redraws with the stored partner and rows so the view moves on to the new tier.
        UpdateBondingInfo(partner, bondingDatas);
    }
}
