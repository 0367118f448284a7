/*
 * Shows a read-only detail window for one partner: its level 1 active skill, one talent buff, job
 * icon, names and four combat stats at max level and rank. The live instance is kept in a static
 * field from Awake until OnDestroy, so OpenByResources reuses an open window or asks
 * FrontView.GetFrontView for one. OpenByScene then stores the partner data and close callback,
 * fills the skill, buff and stat labels, and opens the window. The close button runs the stored
 * callback before the base close.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class KachaPartnerDetailWindow : FrontView
{
    /// <summary>
    /// The live window, set in Awake and cleared in OnDestroy; while it is set, OpenByResources
    /// refills this window instead of requesting another.
    /// </summary>
    private static KachaPartnerDetailWindow inst;
    /// <summary>
    /// Read by SetDetail, so OpenByScene has to assign it before calling SetDetail.
    /// </summary>
    private PartnerData partnerDataNow;

    [SerializeField]
    private UILabel skillTitleText;
    [SerializeField]
    private UILabel skillDescText;
    [SerializeField]
    private UISprite skillIcon;
    [SerializeField]
    private UIPanel buffScrollPanel;
    private UIScrollBar buffScrollBar;
    [SerializeField]
    private UILabel buffDescText;
    [Tooltip("Buff名稱")]
    public UILabel buffNameText;
    [Tooltip("職業圖示")]
    public UISprite JobIcon;

    [Tooltip("角色名稱")]
    public UILabel NameText;
    [Tooltip("種族優勢")]
    public UILabel StyleText;
    [Tooltip("職業優勢")]
    public UILabel RaceText;

    [Tooltip("物理攻擊")]
    public UILabel physicalAtk;
    [Tooltip("魔法攻擊")]
    public UILabel magicAtk;
    [Tooltip("物理防禦")]
    public UILabel physicalDef;
    [Tooltip("魔法防禦")]
    public UILabel magicDef;

    /// <summary>
    /// Replaced on every open, so only the callback from the most recent open runs when the window
    /// closes.
    /// </summary>
    private Action closeEndFunc;

    private void Awake()
    {
        inst = this;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
    }

    public static void OpenByResources(PartnerData _partnerData,Action _closeEndFunc = null)
    {
        // A null partner returns silently, and no window is requested or refilled.
        if(_partnerData == null)
        {
            return;
        }

        if (inst == null)
        {
            // With no instance alive, GetFrontView hands a window to this callback, which fills it
            // exactly as the reuse branch below does.
            FrontView.GetFrontView<KachaPartnerDetailWindow>((KachaPartnerDetailWindow kachaPartnerDetailWin) =>
            {
                kachaPartnerDetailWin.OpenByScene(_partnerData, _closeEndFunc);
                return;
            });
        }
        else
        {
            inst.OpenByScene(_partnerData, _closeEndFunc);
        }
    }

    private void OpenByScene(PartnerData _partnerData, Action _closeEndFunc = null)
    {
        // Both fields are set before the fill steps, because SetDetail reads partnerDataNow rather
        // than its argument.
        partnerDataNow = _partnerData;
        closeEndFunc = _closeEndFunc;
        SetSkill(_partnerData);
        SetBuff(_partnerData);
        SetDetail();
        OpenWithoutFixPos();
        // Runs after the window is opened, so the buff panel's depth is taken from the window
        // panel as it stands once open.
        SetBuffScrollPanel();
    }

    private void SetSkill(PartnerData _partnerData)
    {
        // Only the first entry in activeSkillGroup1 with level 1 is used; any later level 1
        // entries are ignored.
        SkillData skillData1 = _partnerData.activeSkillGroup1.FirstOrDefault((SkillData x) =>
        {
            return x.level == 1;
        });

        if(skillData1 == null)
        {
            // Missing skill data blanks the title and description and hides the icon, rather than
            // leaving text from an earlier partner.
            skillTitleText.text = skillDescText.text = string.Empty;
            skillIcon.enabled = false;
            TeldatiaDebug.LogWarning("KachaPartnerDetailWindow.SetSkill()：PartnerData「" + _partnerData.id + "」找不到 activeSkillGroup1 & level == 1 的 SkillData！");
            return;
        }

        // The talent with sequence 1 scales the skill value; without it the skill is cleared as
        // above.
        TalentData talentData = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(_partnerData.id, 1);
        if (talentData == null)
        {
            skillTitleText.text = skillDescText.text = string.Empty;
            skillIcon.enabled = false;
            TeldatiaDebug.LogWarning("KachaPartnerDetailWindow.SetSkill()：PartnerData「" + _partnerData.id + "」找不到 sequence == 1 的 TalentData！");
            return;
        }
        float scaledValue = 0;

        // A rateEffectTarget of 1 scales the skill's percentValue; any other value scales the
        // linked buff's hpChange. Only the first comma-separated entry of skillRatePlus is used,
        // e.g. percentValue 40 and "150,200" give 40 * 150 / 100 = 60.
        if (talentData.rateEffectTarget == 1)
        {
            scaledValue = Convert.ToSingle(skillData1.percentValue) * Convert.ToSingle(talentData.skillRatePlus.Split(',')[0]) / 100;
        }
        else
        {
            scaledValue = Convert.ToSingle(skillData1.buffDataID.hpChange) * Convert.ToSingle(talentData.skillRatePlus.Split(',')[0]) / 100;
        }

        // Convert.ToInt32 rounds to the nearest integer with ties to even, so 12.5 becomes 12 and
        // 13.5 becomes 14.
        int nowValue = Convert.ToInt32(scaledValue);

        // effectIntro is a format string, and its {0} receives the rounded value.
        skillDescText.text = String.Format(skillData1.effectIntro, nowValue);
        skillTitleText.text = skillData1.name;
        skillIcon.enabled = true;
        TeldatiaModuleManager.guiModule.ChangeSprite(skillIcon, skillData1.skillIconAtlas, skillData1.icon);

    }

    private void SetBuff(PartnerData _partnerData)
    {
        string b_id = string.Empty;
        List<int> locations = new List<int>();

        // Only the location of the first talent whose buffId is not "-1" is collected, because the
        // loop breaks after one add, so at most one buff is shown. With no such talent, nothing is
        // written and both buff labels keep their previous text.
        for(int i=0; i< _partnerData.talent.Length; i++)
        {
            if (_partnerData.talent[i].buffId == "-1")
            {
                continue;
            }
            if (locations.Contains(_partnerData.talent[i].location))
            {
                continue;
            }
            locations.Add(_partnerData.talent[i].location);
            break;
        }
        
        for (int i = 0; i < locations.Count; i++)
        {
            // The talent's location is used as the sequence for the lookup.
            TalentData talentData = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(_partnerData.id, locations[i]);

            if (talentData == null)
            {
                TeldatiaDebug.LogWarning("KachaPartnerDetailWindow.SetBuff()：PartnerData「" + _partnerData.id + "」.talent 找不到最大星等與等級 的 TalentData！");
            }
            else if (talentData.buffId == "-1")
            {
                TeldatiaDebug.LogWarning("KachaPartnerDetailWindow.SetBuff()：TalentData「" + talentData.id + "」.buffId == null！");
            }
            else
            {
                // Only the first comma-separated id in buffId is parsed, as a long.
                BuffData buffData = TeldatiaModuleManager.dataModule.talentService.GetBuffDataByID(Convert.ToInt64(talentData.buffId.Split(',')[0]));
                int nowValue = 0;
                int triggerChance = 0;

                // A "-1" value or trigger chance counts as absent and stays 0.
                if (talentData.value != "-1")
                {
                    nowValue = Convert.ToInt32(talentData.value.Split(',')[0]);
                }
                if (talentData.triggerChance != "-1")
                {
                    triggerChance = Convert.ToInt32(talentData.triggerChance.Split(',')[0]);
                }

                // The argument order depends on the value. A positive value fills {0} with the
                // value and {1} with the chance; otherwise {0} gets the chance. For example, value
                // "-1" and triggerChance "30,40" give {0}=30 and {1}=0. The buff's own description
                // is appended after the talent text.
                if (nowValue > 0)
                {
                    GUIModule.SetupText(buffDescText, string.Format(talentData.description, nowValue, triggerChance) + buffData.description);
                }
                else
                {
                    GUIModule.SetupText(buffDescText, string.Format(talentData.description, triggerChance, nowValue) + buffData.description);
                }

                GUIModule.SetupText(buffNameText, buffData.name);
                TeldatiaDebug.LogWarning("角色名：" + _partnerData.name + ",location = " + locations[i]);
            }
        }
    }

    private void SetBuffScrollPanel()
    {
        // One depth above the window's panel, so the scrolled buff text draws over it;
        // ResetPosition returns the scroll to its start for the new text.
        buffScrollPanel.depth = panel.depth + 1;

        UIScrollView buffScrollView = buffScrollPanel.GetComponent<UIScrollView>();
        buffScrollView.ResetPosition();
    }

    private void SetDetail()
    {
        //設置職業圖示
        GUIModule.SetSprite(JobIcon, partnerDataNow.jobIconSprite);

        GUIModule.SetupText(NameText, partnerDataNow.name);
        GUIModule.SetupText(RaceText, partnerDataNow.raceKiller.raceName);
        GUIModule.SetupText(StyleText, partnerDataNow.styleKiller.Name);

        // Stats are requested for the max knight level from the parameter table and the partner's
        // rankMax, so the labels show ceiling values, formatted with no decimals plus " MAX".
        int maxLevel = Convert.ToInt32(ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL));
        int rankMax = partnerDataNow.rankMax;
        PartnerNakedAbility partnerNakedAbility = TeldatiaModuleManager.dataModule.partnerService.GetPartnerNakedAbility(partnerDataNow.id, maxLevel, rankMax);
        // Without ability data, all four stat labels show "0".
        if (partnerNakedAbility == null)
        {
            GUIModule.SetupText(physicalAtk, "0");
            GUIModule.SetupText(magicAtk, "0");
            GUIModule.SetupText(physicalDef, "0");
            GUIModule.SetupText(magicDef, "0");
            TeldatiaDebug.LogWarning("KachaPartnerDetailWindow.SetDetail()：找不到對應的 PartnerBaseData，PartnerID = " + partnerDataNow.id);
        }
        else
        {
            Func<int, int, float> save = (int value, int rankValue) =>
            {
                float floatValue = Convert.ToSingle(value);
                return Mathf.Floor(floatValue * rankValue / 1000);
            };

            GUIModule.SetupText(physicalAtk, partnerNakedAbility.physicalAtk.ToString("F0") +" MAX");
            GUIModule.SetupText(magicAtk, partnerNakedAbility.magicAtk.ToString("F0")+ " MAX");
            GUIModule.SetupText(physicalDef, partnerNakedAbility.physicalDef.ToString("F0")+ " MAX");
            GUIModule.SetupText(magicDef, partnerNakedAbility.magicDef.ToString("F0")+ " MAX");
        }
    }

    public void OnClick_CloseButton()
    {
        if (closeEndFunc != null)
        {
            closeEndFunc();
        }

        // The callback runs before the base close, while this window still exists.
        base.OnClose();
    }
}
