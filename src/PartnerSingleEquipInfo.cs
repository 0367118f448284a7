/*
 * Specialises the shared equipment info panel for a partner. It plays the ability-change animation
 * from cached totals, opens the selection list when the change button is pressed, and sets the
 * forge, evolve, inlay, identify, unload and change buttons from the shown item's state, tutorial
 * progress and player level.
 */
using UnityEngine;

public class PartnerSingleEquipInfo : EquipFunctionInfoBase
{
    [SerializeField]
    private SelectEquipForPartnerWindow seleteEquipWindow;
    [SerializeField]
    private GameObject changeEquipRemindObject;
    private PartnerInformationUIControl partnerInformationUI;

    /// <summary>
    /// Computes the partner's current totals, animates from the cached previous values to them,
    /// then copies every new value into the cache so the next call animates only the next change.
    /// Keys present only in the previous cache are kept.
    /// </summary>
    public override void CheckShowAbilityUpgradeAnimation()
    {
        PartnerTotalAbility myPartnerTotalAbility = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(base.partner);
        base.newBattlePower = myPartnerTotalAbility.battlePower;
        base.newPartnerAbilities = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilitiesDictionary(myPartnerTotalAbility);
        AbilityUpgradeAnimationController.Inst.OpenAbilityUpgradeAnimationWithBattlePower(base.prevPartnerAbilities, base.newPartnerAbilities, base.prevBattlePower, base.newBattlePower);
        base.prevBattlePower = base.newBattlePower;
        foreach (int abilityType in base.newPartnerAbilities.Keys)
        {
            if (!base.prevPartnerAbilities.ContainsKey(abilityType))
            {
                base.prevPartnerAbilities.Add(abilityType, base.newPartnerAbilities[abilityType]);
            }
            else
            {
                base.prevPartnerAbilities[abilityType] = base.newPartnerAbilities[abilityType];
            }
        }
    }

    protected override void OnChangeEquipButtonClickedToDo()
    {
        ItemData data = TeldatiaModuleManager.dataModule.equipService.GetEquipData(base.equipment.equipId);
        // The slot comes from the item's ItemData, and the list opens with no parent transform.
        this.seleteEquipWindow.OpenByScene(null, Vector3.zero, base.partner, data.equipPart);
        // Relies on SetPartnerInformationUI having been called, which PartnerEquipSystemVer5 does
        // right after each OpenEquipInfo.
        this.partnerInformationUI.SetPartnerSystemLayer(PartnerInformationUIControl.PartnerFunctionEnum.equipList);
    }

    public void SetPartnerInformationUI(PartnerInformationUIControl infoUI_)
    {
        this.partnerInformationUI = infoUI_;
    }

    public override void UpdateButton()
    {
        bool canForge = base.equipment.IsCanForge();
        bool canEvolve = base.equipment.IsCanEvolve();
        int equipDataForgingLevel = TeldatiaModuleManager.dataModule.equipService.GetEquipDataForgingLevel(base.equipment.detail, base.equipment.forgeLv);
        // Forge stays enabled only while the derived forging level is within both the item's
        // maximum and the MAX_KNIGHT_LEVEL parameter; with a maximum of 30, a parameter of 50 and
        // a derived level of 31, it is disabled.
        base.forgeButton.isEnabled = (equipDataForgingLevel <= base.equipment.detail.forgingLevelMax) && (equipDataForgingLevel <= ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL));
        base.evolveButton.isEnabled = base.equipment.starRank < base.equipment.detail.rankMax;
        // An isIdentify of 1 shows the inlay button and 0 shows the identify button; any other
        // value hides both.
        base.inlaidButton.gameObject.SetActive(base.equipment.isIdentify == 1);
        base.identifyButton.gameObject.SetActive(base.equipment.isIdentify == 0);
        if (base.forgeRemindObject != null)
        {
            base.forgeRemindObject.SetActive(canForge);
        }
        if (base.evolveRemindObject != null)
        {
            base.evolveRemindObject.SetActive(canEvolve);
        }
        base.unloadEquipButton.isEnabled = true;
        // With any owned equipment, the change button follows CheckCanInherit. Its reminder also
        // needs tutorial progress and player level to reach the equipChangeCondition thresholds.
        if (TeldatiaModuleManager.dataModule.equipService.Equipments.Count > 0)
        {
            if (base.equipment != null)
            {
                bool canInherit = TeldatiaModuleManager.dataModule.equipService.CheckCanInherit(base.partner, base.equipment);
                base.changeEquipButton.isEnabled = canInherit;
                bool isChangeUnlocked = TeldatiaModuleManager.dataModule.tutorialService.progress >= TutorialManager.Inst.equipChangeCondition.progress;
                // A player level below the threshold hides the reminder even when tutorial
                // progress is far enough.
                if (TeldatiaModuleManager.dataModule.playerService.Level < TutorialManager.Inst.equipChangeCondition.level)
                {
                    isChangeUnlocked = false;
                }
                this.changeEquipRemindObject.SetActive(canInherit && isChangeUnlocked);
            }
        }
        else
        {
            base.changeEquipButton.isEnabled = false;
            this.changeEquipRemindObject.SetActive(false);
        }
    }
}
