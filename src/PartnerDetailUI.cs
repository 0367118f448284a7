/*
 * Fills a partner detail panel from one Partner record and hides it again. OpenPartnerDetail
 * stores the partner in a field and writes the header labels. It then calls UpdateParaclete,
 * UpdateSkill, UpdateSpecialEffect and UpdateBaseAbility, which all read that stored partner, so
 * an open must come before any of them. Skill and special-effect texts come from talent data
 * looked up by partner id and talent-node sequence. In that data, per-level values are
 * comma-separated strings, indexed by the node's lv or starRank. ClosePartnerDetail clears only
 * the special-effect and stat labels before deactivating the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;

public class PartnerDetailUI : MonoBehaviour
{
    /// <summary>
    /// Set only by OpenPartnerDetail; the Update methods read it without a null check, so they
    /// depend on an earlier open.
    /// </summary>
    private Partner partner;
    [SerializeField]
    private UILabel partnerName;
    [SerializeField]
    private UITexture partnerIcon;
    [SerializeField]
    private UILabel partnerLV;
    [SerializeField]
    private TeldatiaUIStars starIcons;
    [SerializeField]
    private UILabel partnerJob;
    [SerializeField]
    private UISprite partnerJobIcon;
    [SerializeField]
    private UILabel specialEffectText;
    [SerializeField]
    private GameObject buffNotOpenHint;
    [SerializeField]
    private UIScrollView scrollView;
    [SerializeField]
    private UILabel physicalAtk;
    [SerializeField]
    private UILabel magicAtk;
    [SerializeField]
    private UILabel physicalDef;
    [SerializeField]
    private UILabel magicDef;
    [SerializeField]
    private UILabel cri;
    [SerializeField]
    private UILabel atkSpeed;
    [SerializeField]
    private UILabel hit;
    [SerializeField]
    private UILabel dodge;
    [SerializeField]
    private UILabel hp;
    [SerializeField]
    private UILabel spMax;
    [SerializeField]
    private UILabel moveSpeed;
    [SerializeField]
    private UILabel resistant;
    [SerializeField]
    private UILabel battlePower;
    [SerializeField]
    private List<SinglePartnerInfoSkill> partnerInfoSkillUIs = new List<SinglePartnerInfoSkill>();
    [SerializeField]
    private UILabel partnerPositionIntro;
    [SerializeField]
    private UILabel normalAtkTriggerBuffIntro;
    [SerializeField]
    private UILabel throwAtkTriggerBuffIntro;
    [SerializeField]
    private UILabel partnerAdvantageStyle;
    [SerializeField]
    private UILabel partnerStyleAdvantageInfo;
    [SerializeField]
    private UILabel partnerAdvantageRace;
    [SerializeField]
    private UILabel partnerRaceAdvantageInfo;
    public void OpenPartnerDetail(Partner partner_)
    {
        this.partner = partner_;
        this.partnerName.text = this.partner.detail.name;
        // The coroutine runs on ViewManager.Inst rather than on this component, because the panel
        // may still be inactive here (it is activated further down), and Unity cannot start a
        // coroutine on an inactive object. The texture arrives later, after the rest of the panel
        // has been filled.
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(partner.detail.icon, delegate(Texture2D tex_)
        {
            this.partnerIcon.mainTexture = tex_;
        }));
        this.partnerLV.text = partner.lv.ToString();
        int rankMax = this.partner.detail.rankMax;
        // Hands the maximum rank and the current star rank to the star widget in its
        // sprite-switching mode.
        this.starIcons.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.switchStarSprite, this.partner.detail.rankMax, this.partner.starRank);
        GUIModule.SetSprite(this.partnerJobIcon, this.partner.detail.jobType.iconAtlas, this.partner.detail.jobIconSprite);
        this.partnerJob.text = this.partner.detail.style.Name;
        this.partnerPositionIntro.text = this.partner.detail.position;
        // An attackType of 1 picks the physical-attack text; any other value picks the
        // magic-attack text. The thrown attack below follows the same rule.
        string normalAtkTypeText = (this.partner.detail.paraclete.attackType != 1) ? TeldatiaModuleManager.dataModule.GetGameText("PARTNER_ABILITY_NAME_MAGIC_ATK", new object[0]) : TeldatiaModuleManager.dataModule.GetGameText("PARTNER_ABILITY_NAME_PHYSICAL_ATK", new object[0]);
        // NGUI colour markup: [00FF00] turns the text green and [-] restores the previous colour.
        this.normalAtkTriggerBuffIntro.text = "[00FF00]" + normalAtkTypeText + "[-]";
        string thrownAtkTypeText = (this.partner.detail.paraclete.thrownAttackType != 1) ? TeldatiaModuleManager.dataModule.GetGameText("PARTNER_ABILITY_NAME_MAGIC_ATK", new object[0]) : TeldatiaModuleManager.dataModule.GetGameText("PARTNER_ABILITY_NAME_PHYSICAL_ATK", new object[0]);
        // gameText starts empty, so the plain green label is written. The formatted
        // PARTNER_BUFF_TRIGGER_DESCRIPTION text is used only when gameText holds something.
        string gameText = string.Empty;
        if (string.IsNullOrEmpty(gameText))
        {
            this.throwAtkTriggerBuffIntro.text = "[00FF00]" + thrownAtkTypeText + "[-]";
        }
        else
        {
            this.throwAtkTriggerBuffIntro.text = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUFF_TRIGGER_DESCRIPTION", new object[]
            {
                thrownAtkTypeText,
                gameText
            });
        }
        this.partnerAdvantageStyle.text = this.partner.detail.styleKiller.Name;
        // The style line and the race line both use the PARTNER_RACE_DAMAGE_DESCRIPTION text, each
        // with its own add rate as the single format argument.
        this.partnerStyleAdvantageInfo.text = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_RACE_DAMAGE_DESCRIPTION", new object[]
        {
            this.partner.detail.styleKillerAddRate
        });
        this.partnerAdvantageRace.text = this.partner.detail.raceKiller.raceName;
        this.partnerRaceAdvantageInfo.text = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_RACE_DAMAGE_DESCRIPTION", new object[]
        {
            this.partner.detail.raceKillerAddRate
        });
        // These run after the header is written and before activation, so the panel appears
        // already filled.
        this.UpdateParaclete();
        this.UpdateSkill();
        this.UpdateSpecialEffect();
        this.UpdateBaseAbility();
        base.gameObject.SetActive(true);
        // NGUI scrolling moves the scroll view's transform and shifts the panel's clip offset by
        // the opposite amount. Zeroing both returns the view to its start; zeroing only one would
        // leave the clip window out of line with the content.
        this.scrollView.panel.clipOffset = Vector2.zero;
        this.scrollView.transform.localPosition = Vector3.zero;
    }
    private void UpdateParaclete()
    {
    }
    /// <summary>
    /// Fills one skill widget per talent node whose skillGroupOn is above zero. Each case picks a
    /// skill level and a per-level entry from a comma list. If lv is 0 or below, it uses level 1
    /// and the first entry. If the level-up type is 1, the skill level follows starRank and the
    /// entry index is lv minus one. Otherwise the skill level follows lv and the entry index is
    /// starRank minus one. Example: lv 2, starRank 3, type 1, list "110,120,130" gives skill level
    /// 3 and entry 120.
    /// </summary>
    private void UpdateSkill()
    {
        for (int i = 0; i < this.partner.talentTrees.Count; i++)
        {
            TalentData talentDataByPartnerIDAndSequence = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(this.partner.id, this.partner.talentTrees[i].sequence);
            // The same lookup is made again; if it is still null the node is skipped.
            if (talentDataByPartnerIDAndSequence == null)
            {
                talentDataByPartnerIDAndSequence = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(this.partner.id, this.partner.talentTrees[i].sequence);
                if (talentDataByPartnerIDAndSequence == null)
                {
                    continue;
                }
            }
            if (talentDataByPartnerIDAndSequence.skillGroupOn > 0)
            {
                SkillData skillData = null;
                SkillData[] groupSkills = null;
                string desp = string.Empty;
                // Each case takes its group's skill array from partner.detail and sets skillData
                // and desp for the widget call after the switch.
                switch (talentDataByPartnerIDAndSequence.skillGroupOn)
                {
                    case 1:
                        {
                            groupSkills = this.partner.detail.activeSkillGroup1;
                            int shownValue = 0;
                            float ratePlus = 0f;
                            float effectValue = 0f;
                            if (this.partner.talentTrees[i].lv <= 0)
                            {
                                skillData = groupSkills.FirstOrDefault((SkillData x) => x.level == 1);
                                ratePlus = Convert.ToSingle(talentDataByPartnerIDAndSequence.skillRatePlus.Split(new char[]
                                {
                                    ','
                                })[0]);
                            }
                            else if (talentDataByPartnerIDAndSequence.skillRatePlusLevelUpType == 1)
                            {
                                skillData = groupSkills.FirstOrDefault((SkillData x) => x.level == this.partner.talentTrees[i].starRank);
                                ratePlus = Convert.ToSingle(talentDataByPartnerIDAndSequence.skillRatePlus.Split(new char[]
                                {
                                    ','
                                })[this.partner.talentTrees[i].lv - 1]);
                            }
                            else
                            {
                                skillData = groupSkills.FirstOrDefault((SkillData x) => x.level == this.partner.talentTrees[i].lv);
                                ratePlus = Convert.ToSingle(talentDataByPartnerIDAndSequence.skillRatePlus.Split(new char[]
                                {
                                    ','
                                })[this.partner.talentTrees[i].starRank - 1]);
                            }
                            // A rateEffectTarget of 1 scales the skill's percentValue; any other
                            // value scales the buff's hpChange. Example: percentValue 150 with
                            // ratePlus 120 gives 150 * 120 / 100 = 180.
                            if (talentDataByPartnerIDAndSequence.rateEffectTarget == 1)
                            {
                                effectValue = Convert.ToSingle(skillData.percentValue) * ratePlus / 100f;
                            }
                            else
                            {
                                effectValue = Convert.ToSingle(skillData.buffDataID.hpChange) * ratePlus / 100f;
                            }
                            // Convert.ToInt32 rounds to the nearest integer, with halves going to
                            // the even neighbour, so 2.5 becomes 2 and 3.5 becomes 4.
                            shownValue = Convert.ToInt32(effectValue);
                            // [280000] is NGUI colour markup placed before the text; the
                            // effectIntro template receives the computed value as {0}.
                            desp = "[280000]" + string.Format(skillData.effectIntro, shownValue);
                            break;
                        }
                    case 2:
                        {
                            groupSkills = this.partner.detail.activeSkillGroup2;
                            int shownValue = 0;
                            float spPlus = 0f;
                            if (this.partner.talentTrees[i].lv <= 0)
                            {
                                skillData = groupSkills.FirstOrDefault((SkillData x) => x.level == 1);
                                spPlus = Convert.ToSingle(talentDataByPartnerIDAndSequence.skillSPPlus.Split(new char[]
                                {
                                    ','
                                })[0]);
                            }
                            else if (talentDataByPartnerIDAndSequence.skillSPPlusLevelUpType == 1)
                            {
                                skillData = groupSkills.FirstOrDefault((SkillData x) => x.level == this.partner.talentTrees[i].starRank);
                                spPlus = Convert.ToSingle(talentDataByPartnerIDAndSequence.skillSPPlus.Split(new char[]
                                {
                                    ','
                                })[this.partner.talentTrees[i].lv - 1]);
                            }
                            else
                            {
                                skillData = groupSkills.FirstOrDefault((SkillData x) => x.level == this.partner.talentTrees[i].lv);
                                spPlus = Convert.ToSingle(talentDataByPartnerIDAndSequence.skillSPPlus.Split(new char[]
                                {
                                    ','
                                })[this.partner.talentTrees[i].starRank - 1]);
                            }
                            // The percentage scales the skill's SP cost. Example: spCost 40 with
                            // spPlus 50 gives 40 * 50 / 100 = 20.
                            shownValue = skillData.spCost;
                            float spValue = Convert.ToSingle(shownValue) * spPlus / 100f;
                            shownValue = Convert.ToInt32(spValue);
                            desp = "[280000]" + string.Format(skillData.effectIntro, shownValue);
                            break;
                        }
                    case 3:
                        {
                            groupSkills = this.partner.detail.activeSkillGroup3;
                            int duration = 0;
                            if (this.partner.talentTrees[i].lv <= 0)
                            {
                                skillData = groupSkills.FirstOrDefault((SkillData x) => x.level == 1);
                                // Duration is read as an integer straight from the list and shown
                                // without scaling.
                                duration = Convert.ToInt32(talentDataByPartnerIDAndSequence.duration.Split(new char[]
                                {
                                    ','
                                })[0]);
                            }
                            else if (talentDataByPartnerIDAndSequence.durationLevelUpType == 1)
                            {
                                skillData = groupSkills.FirstOrDefault((SkillData x) => x.level == this.partner.talentTrees[i].starRank);
                                duration = Convert.ToInt32(talentDataByPartnerIDAndSequence.duration.Split(new char[]
                                {
                                    ','
                                })[this.partner.talentTrees[i].lv - 1]);
                            }
                            else
                            {
                                skillData = groupSkills.FirstOrDefault((SkillData x) => x.level == this.partner.talentTrees[i].lv);
                                duration = Convert.ToInt32(talentDataByPartnerIDAndSequence.duration.Split(new char[]
                                {
                                    ','
                                })[this.partner.talentTrees[i].starRank - 1]);
                            }
                            desp = "[280000]" + string.Format(skillData.effectIntro, duration);
                            break;
                        }
                }
                // The last argument tells the widget whether the node's lv is above zero.
                this.partnerInfoSkillUIs[talentDataByPartnerIDAndSequence.skillGroupOn - 1].OpenSkillInfo(skillData.name, desp, talentDataByPartnerIDAndSequence.skillGroupOn, this.partner.talentTrees[i].lv > 0);
            }
        }
    }
    /// <summary>
    /// Shows the special effect of the first talent node that has a buff. The shownCount counter stops the
    /// method after that one node. If no node has a buff, the text and hint are left as they were.
    /// </summary>
    public void UpdateSpecialEffect()
    {
        int shownCount = 0;
        for (int i = 0; i < this.partner.talentTrees.Count; i++)
        {
            TalentData talentDataByPartnerIDAndSequence = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(this.partner.id, this.partner.talentTrees[i].sequence);
            if (talentDataByPartnerIDAndSequence == null)
            {
                continue;
            }
            // A buffId of "-1" marks a node without a buff; such nodes are passed over.
            if (talentDataByPartnerIDAndSequence.buffId != "-1")
            {
                // Reached at the second buff node, after the first has already been written.
                if (shownCount >= 1)
                {
                    return;
                }
                // At lv 0 the not-open hint is shown and the text is greyed; otherwise the hint is
                // hidden and the text is white.
                this.buffNotOpenHint.SetActive(this.partner.talentTrees[i].lv == 0);
                if (this.partner.talentTrees[i].lv == 0)
                {
                    this.specialEffectText.color = Color.gray;
                }
                else
                {
                    this.specialEffectText.color = Color.white;
                }
                BuffData buffData = null;
                int value = 0;
                int triggerChance = 0;
                string[] buffIds = talentDataByPartnerIDAndSequence.buffId.Split(new char[]
                {
                    ','
                });
                // A node at lv 0 or below always takes the first buff id, the first value and the
                // first chance.
                if (this.partner.talentTrees[i].lv <= 0)
                {
                    buffData = TeldatiaModuleManager.dataModule.talentService.GetBuffDataByID(Convert.ToInt64(buffIds[0]));
                    if (talentDataByPartnerIDAndSequence.value != "-1")
                    {
                        value = Convert.ToInt32(talentDataByPartnerIDAndSequence.value.Split(new char[]
                        {
                            ','
                        })[0]);
                    }
                    if (talentDataByPartnerIDAndSequence.triggerChance != "-1")
                    {
                        triggerChance = Convert.ToInt32(talentDataByPartnerIDAndSequence.triggerChance.Split(new char[]
                        {
                            ','
                        })[0]);
                    }
                }
                else
                {
                    // A buffIdLevelUpType of 1 indexes buffIds by lv minus one; any other type
                    // indexes by starRank minus one. Example: starRank 2 with "101,102,103" picks
                    // 102.
                    if (talentDataByPartnerIDAndSequence.buffIdLevelUpType == 1)
                    {
                        buffData = TeldatiaModuleManager.dataModule.talentService.GetBuffDataByID(Convert.ToInt64(buffIds[this.partner.talentTrees[i].lv - 1]));
                    }
                    else
                    {
                        buffData = TeldatiaModuleManager.dataModule.talentService.GetBuffDataByID(Convert.ToInt64(buffIds[this.partner.talentTrees[i].starRank - 1]));
                    }
                    if (talentDataByPartnerIDAndSequence.value != "-1")
                    {
                        string[] values = talentDataByPartnerIDAndSequence.value.Split(new char[]
                        {
                            ','
                        });
                        // A single-entry list applies at every level, whatever the level-up type.
                        if (values.Length == 1)
                        {
                            value = int.Parse(values[0]);
                        }
                        else if (talentDataByPartnerIDAndSequence.valueLevelUpType == 1)
                        {
                            value = int.Parse(values[this.partner.talentTrees[i].lv - 1]);
                        }
                        else
                        {
                            value = int.Parse(values[this.partner.talentTrees[i].starRank - 1]);
                        }
                    }
                    if (talentDataByPartnerIDAndSequence.triggerChance != "-1")
                    {
                        string[] triggerChances = talentDataByPartnerIDAndSequence.triggerChance.Split(new char[]
                        {
                            ','
                        });
                        if (triggerChances.Length == 1)
                        {
                            triggerChance = int.Parse(triggerChances[0]);
                        }
                        else if (talentDataByPartnerIDAndSequence.triggerChanceLevelUpType == 1)
                        {
                            triggerChance = int.Parse(triggerChances[this.partner.talentTrees[i].lv - 1]);
                        }
                        else
                        {
                            triggerChance = int.Parse(triggerChances[this.partner.talentTrees[i].starRank - 1]);
                        }
                    }
                }
                // Argument order depends on value. When value is above zero, {0} gets value and
                // {1} gets triggerChance. Otherwise the two swap, so with value 0 and chance 30,
                // {0} shows 30. The buff's own description is appended after the formatted text.
                if (value > 0)
                {
                    this.specialEffectText.text = string.Format(talentDataByPartnerIDAndSequence.description, value, triggerChance) + buffData.description;
                }
                else
                {
                    this.specialEffectText.text = string.Format(talentDataByPartnerIDAndSequence.description, triggerChance, value) + buffData.description;
                }
                shownCount++;
            }
        }
    }
    public void UpdateBaseAbility()
    {
        // The partner service computes the totals; each stat label then shows one field as text.
        PartnerTotalAbility myPartnerTotalAbility = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(this.partner);
        this.physicalAtk.text = myPartnerTotalAbility.physicalAtk.ToString();
        this.magicAtk.text = myPartnerTotalAbility.magicAtk.ToString();
        this.physicalDef.text = myPartnerTotalAbility.physicalDef.ToString();
        this.magicDef.text = myPartnerTotalAbility.magicDef.ToString();
        this.cri.text = myPartnerTotalAbility.cri.ToString();
        this.atkSpeed.text = myPartnerTotalAbility.atkSpeed.ToString();
        this.hit.text = myPartnerTotalAbility.hit.ToString();
        this.dodge.text = myPartnerTotalAbility.dodge.ToString();
        this.hp.text = myPartnerTotalAbility.hp.ToString();
        this.spMax.text = myPartnerTotalAbility.spMax.ToString();
        this.moveSpeed.text = myPartnerTotalAbility.moveSpeed.ToString();
        this.resistant.text = myPartnerTotalAbility.resistant.ToString();
        this.battlePower.text = myPartnerTotalAbility.battlePower.ToString();
    }
    private void UpdatePartnerStory()
    {
    }
    public void ClosePartnerDetail()
    {
        // UpdateSpecialEffect leaves this label unchanged when a partner has no buff node.
        // Clearing it here keeps the previous partner's effect from showing on the next open.
        // Name, icon, stars, skill widgets and the hint keep their state until the next open
        // overwrites them.
        this.specialEffectText.text = string.Empty;
        this.physicalAtk.text = string.Empty;
        this.magicAtk.text = string.Empty;
        this.physicalDef.text = string.Empty;
        this.magicDef.text = string.Empty;
        this.cri.text = string.Empty;
        this.atkSpeed.text = string.Empty;
        this.hit.text = string.Empty;
        this.dodge.text = string.Empty;
        this.hp.text = string.Empty;
        this.spMax.text = string.Empty;
        this.moveSpeed.text = string.Empty;
        this.resistant.text = string.Empty;
        this.battlePower.text = string.Empty;
        base.gameObject.SetActive(false);
    }
}
