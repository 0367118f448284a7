/*
 * Team editing screen with a grid of available partners, a fixed row of team slots, and the team
 * power. The full UpdateView builds the pool of partner views and fills the slots. After that,
 * JoinTeam and RemoveTeam notifications from LeagueBattleModel update one partner through the
 * partnerId overload. A partner is hidden in the grid while on the team and shown again when
 * removed. After a removal the slots are packed toward the front. The Auto, OK and Return buttons
 * only send their action to the controller.
 */
using Assets.Scripts.LeagueBattle.Model;
using System.Collections.Generic;
using Packet;
using System;
using System.Linq;
using Assets.Scripts.LeagueBattle.Event;

namespace Assets.Scripts.LeagueBattle.View
{
    public class FightEditTeamView : BaseComponet
    {
        public UIGrid partnerListGrid;
    
        /// <summary>
        /// Pool of grid views that grows on demand and never shrinks; views beyond the current
        /// partner count are hidden.
        /// </summary>
        private List<PartnerHeadView> viewPartners;
        public PartnerHeadView[] viewTeamMember;
        public UnityEngine.GameObject singleJoinPartner;

        public UILabel textPowerLabel;

        public UIButton buttonAuto;
        public UIButton buttonOK;
        public UIPanel panel;
        public UIButton buttonReturn;
        
		public FightEditTeamView() : base()
		{
            viewPartners = new List<PartnerHeadView>();
        }
		
		private void Start()
		{
            this.addNotify(BaseApp.GetControl().OnNotification);
            BaseApp.GetModel().addNotify(this.OnNotification);

            buttonOK.onClick.Add(new EventDelegate(ButtonOk_OnClick));
            buttonAuto.onClick.Add(new EventDelegate(ButtonAuto_OnClick));
            buttonReturn.onClick.Add(new EventDelegate(ButtonReturn_OnClick));
        }

        public override void Show(bool show)
        {
            panel.gameObject.SetActive(show);
        }

        public void UpdateView(List<Partner> partners, List<Partner> teamPartners, int teamPower)
        {
            // 全部組を作る
            for (int i = viewPartners.Count; i < partners.Count; i++)
            {
                // Only the missing views are instantiated. Each is named by its index and reset to
                // unit scale after AddChild parents it.
                UnityEngine.GameObject go = UnityEngine.Object.Instantiate(singleJoinPartner);
                go.name = "SingleJoinPartner_" + i;
                var view = go.GetComponent<PartnerHeadView>();
                viewPartners.Add(view);
                partnerListGrid.AddChild(go.transform);
                go.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
            }

            // 中身補充して表示を初期化
            for (int i = 0; i < viewPartners.Count; i++)
            {
                if (i < partners.Count)
                {
                    viewPartners[i].gameObject.SetActive(true);
                    viewPartners[i].UpdateView(partners[i], false);
                }
                else
                {
                    viewPartners[i].gameObject.SetActive(false);
                }
            }

            partnerListGrid.Reposition();

            // チームの方の伙伴リスト初期化
            for (int i = 0; i < viewTeamMember.Length; i++)
            {
                // A null teamPartners counts as an empty team, so every slot gets UpdateView(null,
                // false).
                if (teamPartners != null && i < teamPartners.Count)
                {
                    viewTeamMember[i].UpdateView(teamPartners[i], false);
                }
                else
                {
                    viewTeamMember[i].UpdateView(null, false);
                }
            }

            // パワー
            textPowerLabel.text = teamPower + string.Empty;
        }

        public void UpdateView(long partnerId, int teamNumber, bool isJoinToTeam, int teamPower)
        {
            // Partners are matched by partnerId among the grid views. An id not present in the
            // grid ends the update without changing the power label.
            var view = viewPartners.FirstOrDefault(x => x.partnerId == partnerId);
            if (view == null)
            {
                return;
            }

            if (isJoinToTeam)
            {
                // チームに参加
                view.gameObject.SetActive(false);
                var partnerData = TeldatiaModuleManager.dataModule.leagueBattlePartnerService.partners.FirstOrDefault(x => x.id == partnerId);
                // teamNumber indexes viewTeamMember directly and must be within its length.
                viewTeamMember[teamNumber].UpdateView(partnerData, false);
            }
            else
            {
                // チームから脱退
                view.gameObject.SetActive(true);
                var partnerData = TeldatiaModuleManager.dataModule.leagueBattlePartnerService.partners.FirstOrDefault(x => x.id == partnerId);
                viewTeamMember[teamNumber].UpdateView();
                // 後ろの人が居たら、前に詰めてあげる
                for (int i = 1; i < viewTeamMember.Length; i++)
                {
                    if (viewTeamMember[i].partnerId != 0 && viewTeamMember[i - 1].partnerId == 0)
                    {
                        viewTeamMember[i - 1].UpdateView(viewTeamMember[i].partner, false);
                        viewTeamMember[i].UpdateView();
                    }
                }
            }

            partnerListGrid.Reposition();

            textPowerLabel.text = teamPower + string.Empty;
        }

		public override void OnNotification(System.Object sender, System.EventArgs e)
		{
            if (sender is LeagueBattleModel)
            {
                var model = (LeagueBattleModel)sender;
                var notifyName = e.ToString();
                if (notifyName == MVEventArgs.Action.JoinTeam.ToString())
                {
                    // model[1] to model[3] carry the partner id, the team slot and a flag. The
                    // join direction passed to UpdateView comes from the notification name.
                    var partnerId = (long)((MVEventArgs)e).model[1];
                    var teamNumber = (int)((MVEventArgs)e).model[2];
                    var isJoin = (bool)((MVEventArgs)e).model[3];
                    // Team power is read from the model that sent the notification.
                    UpdateView(partnerId, teamNumber, true, model.GetEditTeamPower());
                }
                else if (notifyName == MVEventArgs.Action.RemoveTeam.ToString())
                {
                    var partnerId = (long)((MVEventArgs)e).model[1];
                    var teamNumber = (int)((MVEventArgs)e).model[2];
                    var isJoin = (bool)((MVEventArgs)e).model[3];
                    UpdateView(partnerId, teamNumber, false, model.GetEditTeamPower());
                }
            }
        }
	
		#region Button

        public void ButtonAuto_OnClick()
        {
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.AutoSet));
        }

        public void ButtonOk_OnClick()
        {
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.OK));
        }

        public void ButtonReturn_OnClick()
        {
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.Return));
        }

        #endregion
	}
}
