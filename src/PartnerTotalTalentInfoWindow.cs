/*
 * Shows a partner's talent totals on three switchable panels: summed attribute bonuses, skill
 * changes from talents and buffs triggered by talents. OpenByScene writes an attribute lookup
 * keyed 1 to 12 into the labels, then walks the partner's talent trees, fetching each talent's
 * data. For skill-group talents and buff talents it formats a description from comma-separated
 * lists in that data, at an index picked from the tree's level or star rank. Skill entries go to a
 * fixed slot per skill group, while buff entries fill slots in order. The view opens only after
 * everything is filled, and the ability panel is then selected, which also resets the scroll
 * position.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

using Packet;

/// <summary>
/// 夥伴總天賦屬性視窗
/// </summary>
public class PartnerTotalTalentInfoWindow : FrontView 
{
    [SerializeField]
    private UIButton closeButton = null;                   //---- 關閉視窗按鈕

    [SerializeField]
    private UIScrollView scrollView = null;                //---- 滾動物件
    [SerializeField]
    private GameObject abilityObject = null;               //---- 能力面板物件
    [SerializeField]
    private UILabel physicalAtk = null;                    //---- 物理攻擊力
    [SerializeField]
    private UILabel magicAtk = null;                       //---- 魔法攻擊力
    [SerializeField]
    private UILabel physicalDef = null;                    //---- 物理防禦力
    [SerializeField]
    private UILabel magicDef = null;                       //---- 魔法防禦力
    [SerializeField]
    private UILabel cri = null;                            //---- 爆擊
    [SerializeField]
    private UILabel atkSpeed = null;                       //---- 攻擊速度
    [SerializeField]
    private UILabel hit = null;                            //---- 命中率
    [SerializeField]
    private UILabel dodge = null;                          //---- 迴避
    [SerializeField]
    private UILabel hp = null;                             //---- 血量
    [SerializeField]
    private UILabel spMax = null;                          //---- SP值上限
    [SerializeField]
    private UILabel moveSpeed = null;                      //---- 移動速度
    [SerializeField]
    private UILabel resistant = null;                      //---- 抗性

    /// <summary>
    /// Indexed by skillGroupOn - 1, so skill groups 1 to 3 write into the first three entries.
    /// </summary>
    [SerializeField]
    private List<SingleTalentSkillInfo> talentSkillInfos = new List<SingleTalentSkillInfo>();    //---- 天賦觸發技能列表
    [SerializeField]
    private GameObject talentSkillObject = null;           //---- 天賦觸發技能面板物件
    /// <summary>
    /// Filled in talent order through guideCount; each buff talent takes the next entry.
    /// </summary>
    [SerializeField]
    private List<SingleTalentBuffInfo> talentBuffInfos = new List<SingleTalentBuffInfo>();        //---- 天賦觸發buff列表
    [SerializeField]
    private GameObject talentBuffObject = null;            //---- 天賦觸發buff面板物件

    [SerializeField]
    private UIButton baseAbilityButton = null;             //---- 能力說明切換按鈕
    [SerializeField]
    private UIButton skillInfoButton = null;               //---- 技能說明切換按鈕
    [SerializeField]
    private UIButton buffInfoButton = null;                //---- buff說明切換按鈕

    /// <summary>
    /// //---- 初始化
    /// </summary>
    void Start()
    {
        EventDelegate.Set(closeButton.onClick, OnCloseButtonClickedToDo);
        EventDelegate.Set(baseAbilityButton.onClick, OnAbilityButtonClickedToDo);
        EventDelegate.Set(skillInfoButton.onClick, OnSkillInfoButtonClickedToDo);
        EventDelegate.Set(buffInfoButton.onClick, OnBuffInfoButtonClickedToDo);
    }

    /// <summary>
    /// 由外開啟執行
    /// </summary>
    public void OpenByScene(Partner partner_)
    {
        // Keys 1 to 12 map to the labels in the order below, from physical attack through
        // resistance.
        var attri = TeldatiaModuleManager.dataModule.talentService.GetTalentTotalAddAbilityDictionary(partner_);

        physicalAtk.text = attri[1].ToString();                             //---- 物理攻擊力
        magicAtk.text = attri[2].ToString();                                //---- 魔法攻擊力
        physicalDef.text = attri[3].ToString();                             //---- 物理防禦
        magicDef.text = attri[4].ToString();                                //---- 魔法防禦
        cri.text = attri[5].ToString();                                     //---- 爆擊
        atkSpeed.text = attri[6].ToString();                                //---- 攻擊速度
        hit.text = attri[7].ToString();                                     //---- 命中
        dodge.text = attri[8].ToString();                                   //---- 迴避
        hp.text = attri[9].ToString();                                      //---- 血量
        spMax.text = attri[10].ToString();                                  //---- SP上限
        moveSpeed.text = attri[11].ToString();                              //---- 移動速度
        resistant.text = attri[12].ToString();                              //---- 抗性

        #region 增加天賦描述

        // Number of buff entries written so far, which is also the index of the next buff slot.
        int guideCount = 0;   // 觸發條件說明計數

        for (int i = 0; i < partner_.talentTrees.Count; i++)
        {
            TalentData talentData = null;

            talentData = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(partner_.id, partner_.talentTrees[i].sequence);

            if (talentData == null)
            {
                talentData = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(partner_.id, partner_.talentTrees[i].sequence);
                // Tree entries with no talent data are skipped and take no skill or buff slot.
                if (talentData == null)
                    continue;
            }

            #region 天賦如果有改變技能(主動技能）的話，就加這
            // The skill block and the buff block below are separate checks, so a talent with both
            // fills an entry on each panel.
            if (talentData.skillGroupOn > 0) //---- 判斷此天賦有沒有改變特定技能效果(0:無)
            {
                SkillData skill = null;
                SkillData[] skills = null;
                string guideStr = string.Empty;

                switch (talentData.skillGroupOn)
                {
                    case 1:
                        {
                            skills = partner_.detail.activeSkillGroup1;
                            int iValue = 0;
                            float fRatePlus = 0, fEffectValue = 0;

                            //---- 順著名稱列表
                            if (partner_.talentTrees[i].lv <= 0)
                            {
                                skill = skills.FirstOrDefault(x => x.level == 1);       // 取得技能等級
                                fRatePlus = Convert.ToSingle(talentData.skillRatePlus.Split(',')[0]);
                            }
                            else if (talentData.skillRatePlusLevelUpType == 1)
                            {
                                skill = skills.FirstOrDefault(x => x.level == partner_.talentTrees[i].starRank);
                                fRatePlus = Convert.ToSingle(talentData.skillRatePlus.Split(',')[partner_.talentTrees[i].lv - 1]);
                            }
                            else
                            {
                                skill = skills.FirstOrDefault(x => x.level == partner_.talentTrees[i].lv);
                                fRatePlus = Convert.ToSingle(talentData.skillRatePlus.Split(',')[partner_.talentTrees[i].starRank - 1]);
                            }

                            // A rateEffectTarget of 1 scales the skill's percentValue; other
                            // values scale the hp change of the skill's buff.
                            if (talentData.rateEffectTarget == 1)    // 取得所加百分比效果
                            {
                                fEffectValue = Convert.ToSingle(skill.percentValue) * fRatePlus / 100;
                            }
                            else
                            {
                                fEffectValue = Convert.ToSingle(skill.buffDataID.hpChange) * fRatePlus / 100;
                            }
                            // Convert.ToInt32 rounds the float to the nearest integer, halves to
                            // even.
                            iValue = Convert.ToInt32(fEffectValue);

                            guideStr = "[280000]" + string.Format(skill.effectIntro, iValue);
                            break;
                        }
                    case 2:
                        {
                            skills = partner_.detail.activeSkillGroup2;
                            int iValue = 0;
                            float fSpPlus = 0, fSpValue = 0;

                            //---- 順著名稱列表
                            if (partner_.talentTrees[i].lv <= 0)
                            {
                                skill = skills.FirstOrDefault(x => x.level == 1);
                                fSpPlus = Convert.ToSingle(talentData.skillSPPlus.Split(',')[0]);
                            }
                            else if (talentData.skillSPPlusLevelUpType == 1)
                            {
                                skill = skills.FirstOrDefault(x => x.level == partner_.talentTrees[i].starRank);
                                fSpPlus = Convert.ToSingle(talentData.skillSPPlus.Split(',')[partner_.talentTrees[i].lv - 1]);
                            }
                            else
                            {
                                skill = skills.FirstOrDefault(x => x.level == partner_.talentTrees[i].lv);
                                fSpPlus = Convert.ToSingle(talentData.skillSPPlus.Split(',')[partner_.talentTrees[i].starRank - 1]);
                            }

                            iValue = skill.spCost;
                            // The SP change is spCost times the chosen percentage, e.g. spCost 50
                            // and 20 gives 10.
                            fSpValue = Convert.ToSingle(iValue) * fSpPlus / 100;
                            iValue = Convert.ToInt32(fSpValue);
                            guideStr = "[280000]" + string.Format(skill.effectIntro, iValue);
                            break;
                        }
                    case 3:
                        {
                            skills = partner_.detail.activeSkillGroup3;
                            int iValue = 0;

                            //---- 順著名稱列表
                            if (partner_.talentTrees[i].lv <= 0)
                            {
                                skill = skills.FirstOrDefault(x => x.level == 1);
                                iValue = Convert.ToInt32(talentData.duration.Split(',')[0]);
                            }
                            else if (talentData.durationLevelUpType == 1)
                            {
                                skill = skills.FirstOrDefault(x => x.level == partner_.talentTrees[i].starRank);
                                iValue = Convert.ToInt32(talentData.duration.Split(',')[partner_.talentTrees[i].lv - 1]);
                            }
                            else
                            {
                                skill = skills.FirstOrDefault(x => x.level == partner_.talentTrees[i].lv);
                                iValue = Convert.ToInt32(talentData.duration.Split(',')[partner_.talentTrees[i].starRank - 1]);
                            }

                            guideStr = "[280000]" + string.Format(skill.effectIntro, iValue);
                            break;
                        }
                }

                // The entry is titled with the chosen skill's name and marked open only when the
                // tree level is above 0.
                talentSkillInfos[talentData.skillGroupOn - 1].OpenTalentSkillInfo(skill.name, guideStr, partner_.talentTrees[i].lv > 0);
            }
            #endregion


            #region 天賦有觸發建立buff效果
            // Checked even after a skill change, independently of the skill block above.
            if (talentData.buffId != "-1") //---- 判斷觸發buff天賦(-1:無效果)
            {
                BuffData buffData = null;
                string guideStr = string.Empty;

                //---- 順著buffID列表 
                if (partner_.talentTrees[i].lv <= 0)
                {
                    buffData = TeldatiaModuleManager.dataModule.talentService.GetBuffDataByID(Convert.ToInt64(talentData.buffId.Split(',')[0]));
                    int iChargeTemp = Convert.ToInt32(talentData.triggerChance.Split(',')[0]);
                    talentBuffInfos[guideCount].OpenTalentBuffInfo(buffData.name, string.Format(talentData.description, iChargeTemp) + buffData.description, false);
                    guideCount++;
                }
                else
                {
                    //---- 按照條件來判定buff跟機率誰要順著誰
                    if (talentData.triggerChanceLevelUpType == 1)
                    {
                        buffData = TeldatiaModuleManager.dataModule.talentService.GetBuffDataByID(Convert.ToInt64(talentData.buffId.Split(',')[partner_.talentTrees[i].starRank - 1]));
                        int iChargeTemp = Convert.ToInt32(talentData.triggerChance.Split(',')[partner_.talentTrees[i].lv - 1]);
                        talentBuffInfos[guideCount].OpenTalentBuffInfo(buffData.name, string.Format(talentData.description, iChargeTemp) + buffData.description, true);
                    }
                    else
                    {
                        buffData = TeldatiaModuleManager.dataModule.talentService.GetBuffDataByID(Convert.ToInt64(talentData.buffId.Split(',')[partner_.talentTrees[i].lv - 1]));
                        int iChargeTemp = Convert.ToInt32(talentData.triggerChance.Split(',')[partner_.talentTrees[i].starRank - 1]);
                        talentBuffInfos[guideCount].OpenTalentBuffInfo(buffData.name, string.Format(talentData.description, iChargeTemp) + buffData.description, true);
                    }
                    guideCount++;
                }
            }
            #endregion

        }
        #endregion

        // Opened only after all labels and entries are filled, then switched to the ability panel.
        Open(null, Vector3.zero); //---- UI顯示
        OnAbilityButtonClickedToDo();
    }

    /// <summary>
    /// 點擊能力面板(按鈕事件)
    /// </summary>
    private void OnAbilityButtonClickedToDo()
    {
        // Each of the three panel handlers shows exactly one panel and zeroes the clip offset and
        // scroll position so the shown panel starts at its top.
        abilityObject.SetActive(true);
        talentSkillObject.SetActive(false);
        talentBuffObject.SetActive(false);
        scrollView.panel.clipOffset = Vector2.zero;
        scrollView.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 點擊技能面板(按鈕事件)
    /// </summary>
    private void OnSkillInfoButtonClickedToDo()
    {
        abilityObject.SetActive(false);
        talentSkillObject.SetActive(true);
        talentBuffObject.SetActive(false);
        scrollView.panel.clipOffset = Vector2.zero;
        scrollView.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 點擊buff面板(按鈕事件)
    /// </summary>
    private void OnBuffInfoButtonClickedToDo()
    {
        abilityObject.SetActive(false);
        talentSkillObject.SetActive(false);
        talentBuffObject.SetActive(true);
        scrollView.panel.clipOffset = Vector2.zero;
        scrollView.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 點擊關閉執行
    /// </summary>
    private void OnCloseButtonClickedToDo()
    {
        OnClose();
    }
}
