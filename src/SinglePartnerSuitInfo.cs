/*
 * Shows the suit bonus panel for one suit group on a partner. UpdatePartnerSuitInfo counts how
 * many worn pieces belong to the group, and below three the panel is cleared and hidden. Otherwise
 * each part UI is filled from the group's forging level 1 equipment data, and the bonus rows for
 * 3, 4, 5 and 6 pieces are filled up to the count. SetSuitEffect turns one SuitData row into a
 * stat name and value. ClearPartnerSuitinfo resets every label and part UI before hiding the
 * object.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/*======================================================================================
 * DATE : 2016/10/07
 * PARAM : 單一搭配套裝欄位
 *======================================================================================*/
public class SinglePartnerSuitInfo : MonoBehaviour
{
    /// <summary>
    /// Matched to suit pieces by comparing PART_INDEX with each piece's equipPart.
    /// </summary>
    [SerializeField] List<SinglePartnerSuitEquip> partnerSuitEquipUIs = new List<SinglePartnerSuitEquip>();

    [SerializeField] UILabel suitName;
    [SerializeField] UILabel suitEffect_3parts;
    [SerializeField] UILabel suitEffect_4parts;
    [SerializeField] UILabel suitEffect_5parts;
    [SerializeField] UILabel suitEffect_6parts;
    [SerializeField] UILabel suitEffectValue_3parts;
    [SerializeField] UILabel suitEffectValue_4parts;
    [SerializeField] UILabel suitEffectValue_5parts;
    [SerializeField] UILabel suitEffectValue_6parts;

    /// <summary>
    /// Updates the partner suitinfo.
    /// </summary>
    /// <param name="partner_">Partner.</param>
    /// <param name="suitDataGroup_">Suit data group.</param>
    public void UpdatePartnerSuitInfo(Packet.Partner partner_, int suitDataGroup_)
    {
        // Activated first; a count below three then hides it again through ClearPartnerSuitinfo.
        this.gameObject.SetActive(true);

        int suitCount = 0;
        // Counts worn pieces whose first suit entry belongs to this group. Sids that resolve to no
        // owned equipment, such as empty slots, are skipped.
        for (int i = 0; i < partner_.equipmentSids.Count; i++)
        {
            var myEquip = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(partner_.equipmentSids[i]);
            if (myEquip == null)
                continue;
            var data = TeldatiaModuleManager.dataModule.equipService.GetEquipData(myEquip.equipId);
            if (data == null)
                continue;

            if (data.suit != null && data.suit.Length > 0 && data.suit[0].group == suitDataGroup_)
            {
                ++suitCount;
            }
        }

        // Three pieces are the fewest that show anything; with two, the panel closes.
        if (suitCount < 3)
        {
            ClearPartnerSuitinfo();
            return;
        }

        // All rows are blanked first, because the tier checks below only fill the tiers that were
        // reached.
        suitEffect_3parts.text = string.Empty;
        suitEffect_4parts.text = string.Empty;
        suitEffect_5parts.text = string.Empty;
        suitEffect_6parts.text = string.Empty;

        suitEffectValue_3parts.text = string.Empty;
        suitEffectValue_4parts.text = string.Empty;
        suitEffectValue_5parts.text = string.Empty;
        suitEffectValue_6parts.text = string.Empty;

        // Only the group's forging level 1 entries are used, so each one supplies the part index
        // and icon sprite for its part UI.
        var suitEquipDatas = TeldatiaModuleManager.dataModule.equipService.GetSuitEquipDatas(suitDataGroup_).Where(x => x.forgingLevel == 1).ToArray();
        for (int i = 0; i < suitEquipDatas.Length; i++)
        {
            var spsEquip = partnerSuitEquipUIs.FirstOrDefault(x => x.PART_INDEX == suitEquipDatas[i].equipPart);
            spsEquip.SetPartnerSuitEquip(partner_, suitEquipDatas[i]);
        }

        // Bonus rows come from the group's SuitData entries, picked by equipCount.
        var suitData = TeldatiaModuleManager.dataModule.equipService.GetSuitDatasByGroupID(suitDataGroup_);
        suitName.text = "未串接套裝名稱";

        // Tiers are cumulative: with a count of 4, the 3 and 4 piece rows are filled and the 5 and
        // 6 piece rows stay blank. A tier with no SuitData of that equipCount gets an empty name.
        if (suitCount >= 3)
        {
            SetSuitEffect(suitEffect_3parts, suitEffectValue_3parts, suitData.FirstOrDefault(x => x.equipCount == 3));
        }
        if (suitCount >= 4)
        {
            SetSuitEffect(suitEffect_4parts, suitEffectValue_4parts, suitData.FirstOrDefault(x => x.equipCount == 4));
        }
        if (suitCount >= 5)
        {
            SetSuitEffect(suitEffect_5parts, suitEffectValue_5parts, suitData.FirstOrDefault(x => x.equipCount == 5));
        }
        if (suitCount >= 6)
        {
            SetSuitEffect(suitEffect_6parts, suitEffectValue_6parts, suitData.FirstOrDefault(x => x.equipCount == 6));
        }
    }

    /// <summary>
    /// Each positive stat overwrites both labels, checked in the order of ability type ids 1 to 12,
    /// so when several are positive only the last one appears. For example, physicalAtk 10 and hp
    /// 50 show the name for id 9 with "+50".
    /// </summary>
    private void SetSuitEffect(UILabel label_, UILabel valueLabel_, SuitData suitData_)
    {
        // With no data only the name label is cleared; the value label keeps what the caller set,
        // which UpdatePartnerSuitInfo has already blanked.
        if (suitData_ == null)
        {
            label_.text = string.Empty;
            return;
        }

        // A row whose stats are all zero or below leaves both labels as they were.
        if (suitData_.physicalAtk > 0)
        {
            label_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(1);
            valueLabel_.text = "+" + suitData_.physicalAtk;
        }
        if (suitData_.magicAtk > 0)
        {
            label_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(2);
            valueLabel_.text = "+" + suitData_.magicAtk;
        }
        if (suitData_.physicalDef > 0)
        {
            label_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(3);
            valueLabel_.text = "+" + suitData_.physicalDef;
        }
        if (suitData_.magicDef > 0)
        {
            label_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(4);
            valueLabel_.text = "+" + suitData_.magicDef;
        }
        if (suitData_.cri > 0)
        {
            label_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(5);
            valueLabel_.text = "+" + suitData_.cri;
        }
        if (suitData_.atkSpeed > 0)
        {
            label_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(6);
            valueLabel_.text = "+" + suitData_.atkSpeed;
        }
        if (suitData_.hit > 0)
        {
            label_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(7);
            valueLabel_.text = "+" + suitData_.hit;
        }
        if (suitData_.dodge > 0)
        {
            label_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(8);
            valueLabel_.text = "+" + suitData_.dodge;
        }
        if (suitData_.hp > 0)
        {
            label_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(9);
            valueLabel_.text = "+" + suitData_.hp;
        }
        if (suitData_.spMax > 0)
        {
            label_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(10);
            valueLabel_.text = "+" + suitData_.spMax;
        }
        if (suitData_.moveSpeed > 0)
        {
            label_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(11);
            valueLabel_.text = "+" + suitData_.moveSpeed;
        }
        if (suitData_.resistant > 0)
        {
            label_.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(12);
            valueLabel_.text = "+" + suitData_.resistant;
        }
    }
    

    /// <summary>
    /// Clears the partner suitinfo.
    /// </summary>
    public void ClearPartnerSuitinfo()
    {
        suitName.text = string.Empty;
        // Every part UI drops its icon and turns its mask on.
        for (int i = 0; i < partnerSuitEquipUIs.Count; i++)
        {
            partnerSuitEquipUIs[i].ClearPartnerSuitEquip();
        }
        suitEffect_3parts.text = string.Empty;
        suitEffect_4parts.text = string.Empty;
        suitEffect_5parts.text = string.Empty;
        suitEffect_6parts.text = string.Empty;

        suitEffectValue_3parts.text = string.Empty;
        suitEffectValue_4parts.text = string.Empty;
        suitEffectValue_5parts.text = string.Empty;
        suitEffectValue_6parts.text = string.Empty;
        // The panel is hidden last; UpdatePartnerSuitInfo turns it back on at its next call.
        this.gameObject.SetActive(false);
    }
}
