/*
 * Shows the Fever gauge for the hero currently in use. Start forwards this component's
 * notifications to BattleController, waits for ActorManager and subscribes to it. Any ActorManager
 * notification runs Init, which subscribes to each prepared hero's model. A hero model's
 * FerverChange event carries the percent and a first-full flag. UpdateFever ignores heroes that
 * are not in use, picks the gauge layout from the hero's throw view, and plays the sound and
 * animation for the fill state. tempType remembers the chosen layout between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.View.ActorPackage.Throw;
using Assets.Scripts.Battle.Model;

/// <summary>
/// Battle fever time
/// </summary>
public class BattleFeverTime : BaseComponet
{
    public UISprite sprite;
    public Animator ani;
    public GameObject barTop;
    public GameObject[] barNode;
    public UISprite[] bar;
    public GameObject[] barLight;
    public GameObject[] barButton;

    /// <summary>
    /// Also indexes barNode, bar and barLight, so those arrays need entries 0 to 2. barButton uses
    /// only 0 and 1.
    /// </summary>
    private int tempType = -1; //-1 不顯示物件, 0 UltraSkill, 1 圓弓蓄力, 2 MAX蓄力

    IEnumerator Start()
    {
        addNotify(BattleController.instance.OnNotification);
        while (ActorManager.instance == null)
            yield return null;
     
        ActorManager.instance.addNotify(OnNotification);
    }

    void Init(ActorManager actorManager)
    {
        foreach (Assets.Scripts.Battle.Controller.ActorPackage.Hero hero in actorManager.prepHeros)
        {
            if (hero != null)
            {
                hero.model.addNotify(OnNotification);
            }
        }
    }

    public void FeverMaxPlaySound()
    {
        TeldatiaModuleManager.audioMoule.PlaySE("se_soul_full");
    }

    public void SetShowBar(Assets.Scripts.Battle.Controller.ActorPackage.Hero hero, float percent)
    {
        ThrowView throwView = hero.GetThrowView();
        // Example: hit-fed fever gives layout 0. Charge fever with max level 2 gives layout 1, and
        // with max level 3 gives layout 2. HideAllBar runs only when the layout changes.
        if (throwView.IsHitAddFever() && tempType != 0)
        {
            HideAllBar();
            barButton[0].SetActive(true);
            tempType = 0;
        }
        else if (throwView.IsChargeFever())
        {
            if (throwView.maxChargeLevel == 2 && tempType != 1)
            {
                HideAllBar();
                barButton[1].SetActive(true);
                tempType = 1;
            }
            else if (throwView.maxChargeLevel == 3 && tempType != 2)
            {
                HideAllBar();
                barButton[1].SetActive(true);
                bar[2].fillAmount = percent;
                tempType = 2;
            }
        }

        // Nothing is drawn until some layout has been chosen. If the throw view matches no case,
        // the previous layout is kept.
        if (tempType == -1) return;

        if (tempType == 0)
        {
            // Layout 0 lets the main sprite track the percent. The charge layouts keep it full and
            // hide their node at 0 percent.
            sprite.fillAmount = percent;
        }
        else
        {
            if (percent == 0)
                barNode[tempType].SetActive(false);

            sprite.fillAmount = 1f;
        }

        bar[tempType].fillAmount = percent;
    }

    public void SetFeverLight(bool show)
    {
        // Does nothing before a layout is chosen.
        if (tempType == -1) return;
        barLight[tempType].gameObject.SetActive(show);
        barNode[tempType].SetActive(show);
    }

    private void HideAllBar()
    {
        for (int i = 0; i < barNode.Length; i++)
        {
            barNode[i].SetActive(false);
        }
        for (int i = 0; i < barButton.Length; i++)
        {
            barButton[i].SetActive(false);
        }
    }

    public void UpdateFever(Assets.Scripts.Battle.Controller.ActorPackage.Hero hero, float percent, bool firstfull)
    {
        // Events for heroes other than the one in use are dropped.
        if (ActorManager.instance.GetUseHero() != hero)
        {
            return;
        }
        SetShowBar(hero, percent);

        // Example: on the first fill the sound plays with the open animation. A later 1.0 plays
        // the loop, and anything below full plays AnimaBarMax.
        if (firstfull)
        {
            FeverMaxPlaySound();
            ani.Play("AnimaSoulOpen");
        }
        else if (percent >= 1)
        {
            ani.Play("AnimaSoulLoop");
        }
        else
        {
            ani.Play("AnimaBarMax");
        }
    }

    public override void OnNotification(object sender, EventArgs e)
    {
        string action = e.ToString();
        if (sender is HeroModel)
        {
            HeroModel model = sender as HeroModel;
            if (action == MvEventArgs.Action.FerverChange.ToString())
            {
                float percent = (float)((MvEventArgs)e).model[1];
                bool firstfull = (bool)((MvEventArgs)e).model[2];
                UpdateFever(model.hero, percent, firstfull);
            }

        }
        else if (sender is ActorManager)
        {
            // Init runs for every ActorManager notification, whatever its action.
            Init(sender as ActorManager);
            
        }

    }



}
