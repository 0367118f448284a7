/*
 * Shows one not-yet-opened talent of a partner and lets the player open it by spending crystals.
 * OpenByScene fills type, name and a description computed at level one, chosen by whether the
 * talent changes an active skill group, triggers a buff, or adds a plain ability, then reads the
 * bag counts of the partner's exclusive crystal and the generic crystal and compares their sum
 * with the opening cost. The open button checks the precondition flag, partner level and crystal
 * total in that order and either sends the upgrade packet at once or, when exclusive crystals
 * alone fall short, asks for confirmation to cover the gap with generic crystals. The crystal
 * items read in OpenByScene are reused by the click handler.
 */
using UnityEngine;
using System;
using System.Linq;

using Packet;

public class OpenTalentWindow : FrontView
{
    private Partner partner = null;                     // 夥伴封包
    private int sequence = 0;                           // 天賦流水號
    /// <summary>
    /// Supplied by the caller; when false the open button shows a not-open message instead of
    /// sending anything.
    /// </summary>
    private bool isFinishPreCondition = false;          // 是否已完成前置天賦開啟
    /// <summary>
    /// Both items are set in OpenByScene and read again by the click handler, which relies on
    /// OpenByScene having got past the talent lookup.
    /// </summary>
    private Pack exclusiveCrystalItem = null;           // 專屬結晶物品封包
    private Pack commonCrystalItem = null;              // 一般水晶物品封包

    [SerializeField]
    private UIButton closeButton = null;                // 關閉按鈕
    [SerializeField]
    private UISprite talentTypeBG = null;               // 天賦分類底圖
    [SerializeField]
    private UILabel talentTypeName = null;              // 天賦分類名字
    [SerializeField]
    private UILabel talentName = null;                  // 天賦名稱
    [SerializeField]
    private UILabel talentIntro = null;                 // 天賦說明
    [SerializeField]
    private UILabel openTalentCostPoint = null;         // 天賦開啟消耗
    [SerializeField]
    private UILabel exclusivePartnerCrystalName = null; // 專屬結晶名字
    [SerializeField]
    private UILabel exclusiveCrystalCount = null;       // 專屬結晶數量
    [SerializeField]
    private UILabel commonCrystalCount = null;          // 一般結晶數量
    [SerializeField]
    private UIButton openTalentButton = null;           // 開啟天賦按鈕

    #region 天賦系統
    [SerializeField]
    private TalentTreeSystem talentTreeSystem = null;   // 天賦系統
    #endregion

    //----------------------------------------------------------------------
    // Unity API
    //----------------------------------------------------------------------
    void Start()
    {
        EventDelegate.Set(closeButton.onClick, OnCloseButtonClickedToDo);
        EventDelegate.Set(openTalentButton.onClick, OnOpenTalentButtonClickedToDo);
    }

    //----------------------------------------------------------------------
    // methods
    //----------------------------------------------------------------------
    /// <summary>
    /// 由場景開啟功能主物件
    /// </summary>
    /// <param name="parent_">父物件</param>
    /// <param name="pos_">位置</param>
    /// <param name="partner_">夥伴封包</param>
    public void OpenByScene(Transform parent_, Vector3 pos_, Partner partner_, int sequence_, bool isFinishPreCondition_)
    {
        Open(parent_, pos_);

        this.partner = partner_;
        this.sequence = sequence_;
        this.isFinishPreCondition = isFinishPreCondition_;

        //---- 顯示該天賦內容
        IDataModule dm = TeldatiaModuleManager.dataModule;
        var talentData = dm.talentService.GetTalentDataByPartnerIDAndSequence(partner.id, sequence_);

        // With no talent data only the three text labels are blanked; the crystal items and labels
        // are not refreshed.
        if (talentData == null)
        {
            ClearContent();
            return;
        }

        talentTypeBG.spriteName = dm.talentService.GetTalentTypeBGSpriteName(partner.id, sequence_);  //---- 天賦分類底圖(未啟用)
        // The gray tint on the type background marks the talent as not yet opened.
        talentTypeBG.color = Color.gray;
        talentTypeName.text = dm.talentService.GetTalentTypeName(partner.id, sequence_);             //---- 天賦分類名字(未啟用)
        talentName.text = talentData.name;                                                            //---- 天賦名稱(未啟用)

        //---- 天賦說明(未啟用)
        if (talentData.skillGroupOn > 0) //---- 判斷此天賦有沒有改變特定技能效果(0:無)
        {
            SkillData skill = null;
            SkillData[] skills = null;

            switch (talentData.skillGroupOn)
            {
                // 主動技能1群組
                case 1:
                    {
                        skills = partner.detail.activeSkillGroup1;
                        int iValue = 0;
                        float fRatePercent = 0, fBonus = 0;

                        skill = skills.FirstOrDefault(x => x.level == 1);       // 取得技能等級
                        // Example: a skill percentValue of 200 with a first skillRatePlus entry of
                        // 15 gives a bonus of 30.
                        fRatePercent = Convert.ToSingle(talentData.skillRatePlus.Split(',')[0]);

                        // A rateEffectTarget of 1 scales the skill's percentValue; any other value
                        // scales the hp change of the skill's buff.
                        if (talentData.rateEffectTarget == 1)    // 取得所加百分比效果
                        {
                            fBonus = Convert.ToSingle(skill.percentValue) * fRatePercent / 100;
                        }
                        else
                        {
                            fBonus = Convert.ToSingle(skill.buffDataID.hpChange) * fRatePercent / 100;
                        }
                        // Convert.ToInt32 on a float rounds to the nearest integer with halves
                        // going to even, so 2.5 becomes 2.
                        iValue = Convert.ToInt32(fBonus);

                        // The bracketed hex prefix is an NGUI colour tag applied to the formatted
                        // effect text.
                        talentIntro.text = "[280000]" + string.Format(skill.effectIntro, iValue);
                        break;
                    }
                // 主動技能2群組
                case 2:
                    {
                        skills = partner.detail.activeSkillGroup2;
                        float fRatePercent = 0;
                        int iValue = 0;
                        float fBonus = 0;

                        skill = skills.FirstOrDefault(x => x.level == 1);
                        fRatePercent = Convert.ToSingle(talentData.skillSPPlus.Split(',')[0]);

                        iValue = skill.spCost;
                        // The SP change is the level-one spCost times the first skillSPPlus
                        // percentage, e.g. spCost 40 and 25 gives 10.
                        fBonus = Convert.ToSingle(iValue) * fRatePercent / 100;
                        iValue = Convert.ToInt32(fBonus);

                        talentIntro.text = "[280000]" + string.Format(skill.effectIntro, iValue);
                        break;
                    }
                // 主動技能3群組
                case 3:
                    {
                        skills = partner.detail.activeSkillGroup3;
                        int iValue = 0;

                        skill = skills.FirstOrDefault(x => x.level == 1);
                        // Group 3 uses the first duration entry directly as the format argument,
                        // with no scaling.
                        iValue = Convert.ToInt32(talentData.duration.Split(',')[0]);

                        talentIntro.text = "[280000]" + string.Format(skill.effectIntro, iValue);
                        break;
                    }
            }

        }
        else if (talentData.buffId != "-1") //---- 判斷觸發buff天賦(-1:無效果)
        {
            // Only the first buff id in the list is looked up for the description.
            BuffData buffData = dm.talentService.GetBuffDataByID(Convert.ToInt64(talentData.buffId.Split(',')[0]));

            int iValue = 0;
            int iTriggerChance = 0;

            if (talentData.value != "-1")
            {
                iValue = Convert.ToInt32(talentData.value.Split(',')[0]); //---- 加成值
            }

            if (talentData.triggerChance != "-1")
            {
                iTriggerChance = Convert.ToInt32(talentData.triggerChance.Split(',')[0]); //---- 觸發機率
            }

            // The format argument order changes: with a positive value the description gets value
            // then chance, otherwise chance then value, so a single placeholder shows the chance.
            if (iValue > 0)
            {
                talentIntro.text = string.Format(talentData.description, iValue, iTriggerChance) + buffData.description;
            }
            else
            {
                talentIntro.text = string.Format(talentData.description, iTriggerChance, iValue) + buffData.description;
            }
        }
        else
        {
            // With neither a skill change nor a buff, the description shows an ability value from
            // the service for the talent's location, with 1 and 1 as the last two arguments.
            int talentAbility = dm.talentService.GetSpecificTalentAbility(partner.id, talentData.location, 1, 1);    // 天賦能力
            
            talentIntro.text = string.Format(talentData.description, talentAbility);
        }

        //---- 現有素材
        exclusiveCrystalItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(partner.detail.partnerCrystal.id);
        // The generic crystal's item id comes from the parameter table.
        commonCrystalItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ParameterData.Find(ParameterEnum.TICKET_ID_GENERIC_CRYSTAL));

        //---- 開啟天賦需要消耗
        TalentClassUpCostData costData = dm.talentService.GetUpTalentLvCostData(partner.id, this.sequence, 0);

        // Both crystal kinds count toward the cost; a combined total below it disables the button
        // and turns the cost red.
        if(exclusiveCrystalItem.amount + commonCrystalItem.amount < costData.costPoint)
        {
            openTalentButton.isEnabled = false;
            openTalentCostPoint.color = Color.red;
        }
        else
        {
            openTalentButton.isEnabled = true;
            openTalentCostPoint.color = Color.white;
        }

        openTalentCostPoint.text = costData.costPoint.ToString();

        //---- 設置持有素材
        exclusivePartnerCrystalName.text = partner.detail.partnerCrystal.name;
        exclusiveCrystalCount.text = exclusiveCrystalItem.amount.ToString();
        commonCrystalCount.text = commonCrystalItem.amount.ToString();
    }

    /// <summary>
    /// 清空內容
    /// </summary>
    private void ClearContent()
    {
        // Only these three labels are cleared; description, background and crystal labels keep
        // their text.
        talentTypeName.text = string.Empty;
        talentName.text = string.Empty;
        openTalentCostPoint.text = string.Empty;
    }

    //--------------- UI事件相關-----------------
    /// <summary>
    /// 點擊關閉按鈕執行
    /// </summary>
    public void OnCloseButtonClickedToDo()
    {
        this.ClearContent();
        OnClose();
    }

    /// <summary>
    /// 點開天賦按鈕執行
    /// </summary>
    private void OnOpenTalentButtonClickedToDo()
    {
        var talentData = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(this.partner.id, this.sequence);

        if (talentData == null)
        {
            return;
        }

        // The checks run in order precondition, level, crystals, and each failure shows its own
        // window and stops.
        if (!isFinishPreCondition)
        {
            string title = TeldatiaModuleManager.dataModule.GetGameText("TALENT_NOT_OPEN_TITLE");
            string message = TeldatiaModuleManager.dataModule.GetGameText("TALENT_NOT_OPEN_MESSAGE");
            NewMessageWindow.Basic(title, message);
            return;
        }

        // The first entry of requirementLevel is the partner level needed to open the talent.
        if (this.partner.lv < Convert.ToInt32(talentData.requirementLevel.Split(',')[0]))
        {
            string title = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_LV_NOT_ENOUGH_TITLE");
            string message = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_LV_NOT_ENOUGH_MESSAGE");
            NewMessageWindow.Basic(title, message);
            return;
        }

        TalentClassUpCostData costData = TeldatiaModuleManager.dataModule.talentService.GetUpTalentLvCostData(this.partner.id, this.sequence, 0);

        // Same combined-total test as in OpenByScene; a shortfall opens the hint window for
        // getting the partner's crystal.
        if (exclusiveCrystalItem.amount + commonCrystalItem.amount < costData.costPoint)
        {
            GetEquipMaterialHintWindow.OpenByResources(partner.detail.partnerCrystal, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint);
            return;
        }

        System.Action FinishSureDo = () =>
        {
            // Sends the upgrade for this talent's sequence with 1 as the second argument.
            this.talentTreeSystem.SendUpgradeTalentNodePacket(this.sequence, 1);
        };

        // Example: cost 10, exclusive 6, generic 8; the sum 14 passes, exclusive is short by 4, so
        // the cost window is shown for 4 generic crystals and receives FinishSureDo instead of it
        // being called here.
        if (exclusiveCrystalItem.amount < costData.costPoint)   //---- 判斷直屬素材水晶有沒有不夠
        {
            int useCommonCrystalCount = costData.costPoint - exclusiveCrystalItem.amount;

            string title = TeldatiaModuleManager.dataModule.GetGameText("TALENT_USE_COMMON_CRYSTAL_TITLE");
            string message = TeldatiaModuleManager.dataModule.GetGameText("TALENT_USE_COMMON_CRYSTAL_MESSAGE");
            CostWindow.OpenConsumeWinByResources(title, message, partner.detail, commonCrystalItem.detail, useCommonCrystalCount, FinishSureDo);
            return;
        }

        FinishSureDo();
    }
}
