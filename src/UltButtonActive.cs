/*
 * Drives one ultimate-skill button. Init registers the battle controller as a listener and
 * subscribes to every prepared hero's model, and SP-change events for the bound hero refill the
 * gauge. The gauge is SP divided by the skill's cost, capped at 1; at full the active visuals
 * show, with a radiance burst when the fill changed. Clicking sends an Ult notification that
 * carries ultIndex.
 */
using UnityEngine;
using System;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;

public class UltButtonActive : Assets.Scripts.Battle.BaseComponet
{
    public int ultIndex;

    public Hero hero;
    private SkillData skillData;
    [Tooltip("必殺技可點擊特效")]
    public GameObject UltActive;
    [Tooltip("必殺技可點擊特效")]
    public GameObject UltActiveEffect;
    [Tooltip("必殺技不可點擊特效")]
    public GameObject UltNormal;
    [Tooltip("必殺技累積條")]
    public UISprite UltCooldownBar;
    [Tooltip("必殺技冷卻特效")]
    public GameObject UltCooldownEffect;
    [Tooltip("必殺技集滿瞬間特效")]
    public GameObject UltRadiance;
    /// <summary>
    /// Fill from the previous update, so UltRadiance fires when the gauge reaches full from a
    /// different value, such as 0.8 then 1, but not on repeated full updates.
    /// </summary>
    private float oldAmount;

    public void Init(ActorManager actorManager)
    {
        //不會自動添加到BattleController裡
        addNotify(Assets.Scripts.Battle.Controller.BattleController.instance.OnNotification);
        //所有hero會添加到自己System裡
        foreach (var hero in actorManager.prepHeros)
        {
            // Empty slots in prepHeros are skipped.
            if (hero != null)
            {
                hero.model.addNotify(OnNotification);
            }
        }
    }

    /// <summary>
    /// Sends Action.Ult with this button's index to its listeners, which after Init include the
    /// battle controller.
    /// </summary>
    public void OnClickUltButton()
    {
        notify(NormalEventArgs.GetInstance(new object[]
        {
            NormalEventArgs.Action.Ult, ultIndex
        }));
    }

    /// <summary>
    /// Outside arena battles, only the hero in use updates the button. A null skill shows the
    /// unusable state, and the SP update that follows returns early, leaving that state in place.
    /// </summary>
    public void UpdateSkillButton(Hero hero,SkillData skillData)
    {
        if (BattleModel.instance.battleType != CommonBattleType.ArenaBattle && ActorManager.instance.GetUseHero() != hero)
        {
			return;
        }
        this.hero = hero;
        this.skillData = skillData;
        if (skillData == null)
        {
            SetSkillNoUse();
        }
        UpdateSkillButton(hero.model.GetSp());
    }

    public void UpdateSkillButton(float value)
    {
        if (skillData == null)
        {
            return;
        }
        // SP 30 against a cost of 120 gives 0.25, while SP 150 caps at 1 and turns the button
        // active.
        UltCooldownBar.fillAmount = Mathf.Min(1f, value / skillData.spCost);
        SetUltButtonActive(UltCooldownBar.fillAmount>=1f, UltCooldownBar.fillAmount);
        oldAmount = UltCooldownBar.fillAmount;
    }

    public void SetSkillNoUse()
    {
        UltNormal.SetActive(true);
        UltCooldownEffect.SetActive(false);
        UltActive.SetActive(false);
        UltActiveEffect.SetActive(false);
    }

    /// <summary>
    /// UltRadiance is only ever switched on here, never off.
    /// </summary>
    private void SetUltButtonActive(bool active, float amount)
    {
        if (active && oldAmount != amount)
        {
            UltRadiance.SetActive(true);
        }
        UltActive.SetActive(active);
        UltActiveEffect.SetActive(active);
        UltCooldownEffect.SetActive(!active);
    }

    /// <summary>
    /// Only SpChange events from the bound hero's model, matched by id, are handled; the new SP is
    /// read from index 1 of the event's model array.
    /// </summary>
    public override void OnNotification(object sender, EventArgs e)
    {
        string action = e.ToString();
        if (sender is ActorModel && hero != null && hero.model.id == ((ActorModel)sender).id)
        {
            if (action == MvEventArgs.Action.SpChange.ToString())
            {
                float sp = (float)((MvEventArgs)e).model[1];
                UpdateSkillButton(sp);
            }
        }
    }
}
