/*
 * Fronts the ultimate-skill buttons, the skill-name banner and the soul bar. Start waits for
 * ActorManager to exist and then subscribes; when the manager notifies, every skill button is
 * initialised with it. UpdateSkillButton pushes skill data and the fever rate only for the hero
 * currently in use. SetShow toggles the button area, the soul area and the bar together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using UnityEngine;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Model;

namespace Assets.Scripts.Battle.View.BattleUI
{
    public class SkillUIView : BaseComponet
    {
        /// <summary>
        /// 必殺技按鈕區
        /// </summary>
        public GameObject ultSkillBtnTop;
        public UltButtonActive[] skillButton;
        /// <summary>
        /// 顯示必殺技名稱
        /// </summary>
        public GameObject skillNameGameObject;
        public UILabel skillNameText;
        /// <summary>
        /// Soul Bar區
        /// </summary>
        public GameObject soulTop;
        public BattleFeverTime soulBar;

        public GameObject panel;

        /// <summary>
        /// Polls once per frame because ActorManager may be created after this component starts.
        /// </summary>
        IEnumerator Start()
        {
            while (ActorManager.instance == null)
            {
                yield return null;
            }
            ActorManager.instance.addNotify(OnNotification);
        }

        void Init(ActorManager actorManager)
        {
            for (int i = 0; i < skillButton.Length; i++)
            {
                skillButton[i].Init(actorManager);
            }
        }

        public void SetShow(bool show)
        {
            ultSkillBtnTop.SetActive(show);
            soulTop.SetActive(show);
            soulBar.barTop.SetActive(show);
        }

        /// <summary>
        /// skillDatas is indexed by button position, so it needs at least as many entries as
        /// skillButton. For a hero other than the one in use, the buttons and the soul bar stay
        /// unchanged.
        /// </summary>
        public void UpdateSkillButton(Hero hero,SkillData[] skillDatas)
        {
			//如果土魯各阿是自動AI，就不能去更新技能條
			if (ActorManager.instance.GetUseHero() != hero) {
				return;
			}

            for (int i = 0; i < skillButton.Length; i++)
            {           
                skillButton[i].UpdateSkillButton(hero, skillDatas[i]);
            }

            var heroModel = hero.GetModel();
            soulBar.UpdateFever(hero, heroModel.GetFeverRate(), heroModel.GetFirstFull());
        }

        public void ShowSkillName(string text)
        {
            skillNameGameObject.SetActive(true);
            skillNameText.text = text;
        }

        public void CloseSkillName()
        {
            skillNameGameObject.SetActive(false);
        }

        public void SetFeverLight(bool show)
        {
            soulBar.SetFeverLight(show);
        }

        /// <summary>
        /// Any notification from an ActorManager re-runs Init on all buttons, whatever the event
        /// kind; other senders are ignored.
        /// </summary>
        public override void OnNotification(object sender, EventArgs e)
        {
            
            string action = e.ToString();
            if (sender is ActorManager)
            {
                Init((ActorManager)sender);             
            }
        }
    }
}
