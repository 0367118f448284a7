/*
 * Renders one team slot in a grid's team list. UpdateView takes the grid-state response, a slot
 * index and the grid model, and picks the team at that index if there is one. It then shows the
 * team's name, total power and partner heads, plus the action button that fits the grid state and
 * whether this side can attack or defend. Clicks raise OnClickEventArgs, carrying the remembered
 * teamId, through notify, which Start wires to the controller. initView hides every widget and is
 * the blank base that the empty-slot branches build on.
 */
using UnityEngine;
using Packet;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.Model;

namespace Assets.Scripts.LeagueBattle.View
{
    public class FightTeamViewItem : BaseComponet
    {
        public UILabel labelName;
        public UILabel labelRankFront;
        public UILabel labelRank;
        public UIButton buttonFight;
        public GameObject gbJobName;
        public UILabel labelJobName;
        public UILabel labelAtkWp;
        public UIButton buttonDef;
        public UILabel labelDefWp;
        public UIButton buttonGiveUp;
        public UILabel labelGiveUpWp;
        public GameObject gbLine;
        public UILabel labelCoolTimeTip;
        public UILabel labelNoBody;
        public PartnerHeadView[] headList;

        /// <summary>
        /// Set by UpdateView from the chosen team, or -1 when the slot is empty; sent with Atk and
        /// GiveUp clicks.
        /// </summary>
        private long teamId;
        private int index;

        /// <summary>
        /// Links this view's notify to the controller's handler and subscribes to the model before
        /// the buttons get their click handlers.
        /// </summary>
        void Start()
        {
            this.addNotify(BaseApp.GetControl().OnNotification);
            BaseApp.GetModel().addNotify(this.OnNotification);

            buttonFight.onClick.Add(new EventDelegate(ButtonFight_OnClick));
            buttonDef.onClick.Add(new EventDelegate(ButtonDef_OnClick));
            buttonGiveUp.onClick.Add(new EventDelegate(ButtonGiveUp_OnClick));
        }

        /// <summary>
        /// Hides every widget, including all heads, so callers can switch on only what a state
        /// needs.
        /// </summary>
        public void initView()
        {
            labelName.gameObject.SetActive(false);
            labelRankFront.gameObject.SetActive(false);
            labelRank.gameObject.SetActive(false);
            gbJobName.gameObject.SetActive(false);
            buttonGiveUp.gameObject.SetActive(false);
            buttonDef.gameObject.SetActive(false);
            labelCoolTimeTip.gameObject.SetActive(false);
            labelNoBody.gameObject.SetActive(false);
            buttonFight.gameObject.SetActive(false);
            for (int i = 0; i < headList.Length; i++)
            {
                headList[i].gameObject.SetActive(false);
            }
            gbLine.SetActive(false);
        }

        /// <summary>
        /// labelRank shows totalPower, not a rank. With 3 partner ids and 5 heads, heads 0 to 2 are
        /// filled and heads 3 and 4 are hidden; ids past headList.Length are ignored.
        /// </summary>
        private void UpdateTeamView(LeagueBattleTeamData data)
        {
            labelName.gameObject.SetActive(true);
            labelName.text = data.playerName;
            labelRankFront.gameObject.SetActive(true);
            labelRank.gameObject.SetActive(true);
            labelRank.text = data.totalPower + string.Empty;
            gbLine.SetActive(true);

            for (int i = 0; i < headList.Length; i++)
            {
                if (i < data.partnerIds.Count)
                {
                    headList[i].gameObject.SetActive(true);
                    headList[i].UpdateView(OutSideData.GetPartnerDataById(data.partnerIds[i]));
                }
                else
                {
                    headList[i].gameObject.SetActive(false);
                }
            }
        }

        public void UpdateView(LeagueBattleGetGridStatePacketRes res, int index, Script.LeagueBattle.Model.GridItemModel gModel)
        {
            // The stored index is not read elsewhere in this class.
            this.index = index;
            int state = res.gridData.state;
            bool isCanAtk = gModel.IsCanAtk();
            bool isCanDef = gModel.IsCanDef();

            LeagueBattleTeamData teamData = null;
            // An index past the end of teamData means an empty slot; teamId becomes -1 so later
            // clicks carry -1.
            if (index < res.teamData.Count)
            {
                teamData = res.teamData[index];
                this.teamId = teamData.teamId;
            }
            else
            {
                this.teamId = -1;
            }

            //更新消耗
            labelAtkWp.text = gModel.GetAtkCost() + string.Empty;
            // Costs are refreshed in every state, so they are current whenever a button appears.
            labelDefWp.text = gModel.GetDefCost() + string.Empty;
            labelGiveUpWp.text = gModel.GetGiveUpCost() + string.Empty;

            //有队伍
            if (state == (int)InitPlayerData.STATE.PQ)
            {
                // In this state, an empty slot shows only the "no body" label on top of the blank
                // view.
                if (teamData == null)
                {
                    initView();
                    labelNoBody.gameObject.SetActive(true);
                }
                else
                {
                    // The job name appears only when attacking is not allowed; when it is allowed,
                    // the Fight button is shown instead.
                    if (!isCanAtk)
                        SetJobName(GameTextManager.GetJobName(teamData));
                    else
                        gbJobName.gameObject.SetActive(false);

                    UpdateTeamView(teamData);
                    buttonGiveUp.gameObject.SetActive(false);
                    buttonDef.gameObject.SetActive(false);
                    labelCoolTimeTip.gameObject.SetActive(false);
                    labelNoBody.gameObject.SetActive(false);
                    buttonFight.gameObject.SetActive(isCanAtk);
                }
            }
            else if (state == (int)InitPlayerData.STATE.JY)
            {
                // An empty slot in this state offers Def if defending is possible, otherwise the
                // cool-time tip; for example, isCanDef false shows only the tip.
                if (teamData == null)
                {
                    initView();
                    buttonDef.gameObject.SetActive(isCanDef);
                    labelCoolTimeTip.gameObject.SetActive(!isCanDef);
                }
                else
                {
                    UpdateTeamView(teamData);
                    buttonFight.gameObject.SetActive(false);
                    labelCoolTimeTip.gameObject.SetActive(false);
                    labelNoBody.gameObject.SetActive(false);
                    buttonDef.gameObject.SetActive(false);
                    // Own team gets the give-up button; another side's team shows its job name
                    // instead.
                    if (teamData.own)
                    {
                        buttonGiveUp.gameObject.SetActive(true);
                        gbJobName.gameObject.SetActive(false);
                    }
                    else
                    {
                        SetJobName(GameTextManager.GetJobName(teamData));
                        buttonGiveUp.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // Any other state leaves the slot fully blank.
                initView();
            }
        }

        private void SetJobName(string name)
        {
            gbJobName.SetActive(true);
            labelJobName.text = name;
        }

        void ButtonFight_OnClick()
        {
            this.notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.Atk, teamId));
        }

        void ButtonDef_OnClick()
        {
            // Def carries no teamId. buttonDef is only switched on for an empty slot in the second
            // state branch.
            this.notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.Def));
        }

        void ButtonGiveUp_OnClick()
        {
            this.notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.GiveUp,teamId));
        }

        /// <summary>
        /// Required override with no body, so model notifications subscribed in Start have no
        /// effect here.
        /// </summary>
        public override void OnNotification(object sender, System.EventArgs e)
        {
        }
    }
}
