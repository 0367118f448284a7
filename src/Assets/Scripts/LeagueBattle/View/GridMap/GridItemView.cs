/*
 * Draws one cell of the league battle grid map and reacts to model broadcasts about that cell.
 * GridMapView creates each cell and calls init with its index and war-table row, which picks the
 * town icon. Later state changes arrive from the LeagueBattleModel through OnNotification, which
 * matches them against gridIndex and passes the cell's GridItemModel to UpdateView. UpdateView
 * switches the layer objects for the cell's state and, for a fight in progress, stores its end
 * time in fightEndRange, which Update counts down each frame. Clicks go to the control as an
 * OnClickEventArgs.
 */
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.Model;
using System;
using UnityEngine;

namespace Assets.Scripts.LeagueBattle.View.GridMap
{
    public class GridItemView : BaseComponet
    {
        /// <summary>
        /// Every model event is matched against this index, so init must set it before any event
        /// arrives.
        /// </summary>
        public int gridIndex;
        public UIButton buttonGrid;
        /// <summary>
        /// Apart from the Fighting state, each state branch in UpdateView turns on exactly one of
        /// the first three layers and turns off the other two.
        /// </summary>
        public GameObject gbGridMonister, gbGridEnemy, gbGridSelf, gbStartPos, gbEnemyStartPos;

        /// <summary>
        /// Shown only while bFight is true, which needs a Fighting cell whose end time has not yet
        /// passed.
        /// </summary>
        public GameObject gbFighting;
        /// <summary>
        /// Shown by a Flag event and hidden by an UnFlag event, but only when the event's grid
        /// index matches this cell.
        /// </summary>
        public GameObject gbFlag;
        public GameObject gbTeamCount;
        public UILabel labelTeamCount;
        /// <summary>
        /// gbAtkWin and gbDefFail are switched on by the SetData result code, and each plays its
        /// own animation.
        /// </summary>
        public GameObject gbAtkWin;
        public GameObject gbDefFail;

        /// <summary>
        /// 战斗结束时间
        /// </summary>
        private TimeRange fightEndRange;
        /// <summary>
        /// Together with labelfightEndTime, this shows the time left on fightEndRange. Update
        /// rewrites the label every frame until that range reports it has arrived.
        /// </summary>
        public GameObject gbfightEndTime;
        public UILabel labelfightEndTime;

        /// <summary>
        /// Candidate town icons. Besides init, the two start-position states hide them all.
        /// </summary>
        public GameObject[] gbTown;

        public void init(int gridIndex, TerritoryWarData wd)
        {
            this.gridIndex = gridIndex;
            foreach (GameObject item in gbTown)
            {
                // An icon shows only when its GameObject name equals strongholdIcon, so a value
                // that no child's name matches leaves every icon hidden.
                if (item.name.Equals(wd.strongholdIcon))
                {
                    item.SetActive(true);
                }
                else
                {
                    item.SetActive(false);
                }
            }
        }

        void Start()
        {
            // The model listener receives grid, tip and flag events. The second call registers the
            // control's handler with this component, so the click notify reaches the control.
            BaseApp.GetModel().addNotify(OnNotification);
            addNotify(BaseApp.GetControl().OnNotification);
            // EventDelegate.Set replaces the existing onClick list instead of appending to it.
            EventDelegate.Set(buttonGrid.onClick, ButtonGrid_OnClick);
        }

        public void UpdateView(Script.LeagueBattle.Model.GridItemModel model, bool tip)
        {
            // isCanAtk only picks the Occupy or NotOccupy clip for enemy and monster cells.
            bool isCanAtk = model.IsCanAtk();

            // The badge is hidden by default. Only the Self branch can show it again.
            gbTeamCount.gameObject.SetActive(false);
            // bFight stays false for every state except a Fighting cell with a live end time, so
            // the final two lines hide the timer and fight marker in all other cases.
            bool bFight = false;
            if (model.gridState == Script.LeagueBattle.Model.GridItemModel.State.Enemy)
            {
                gbGridEnemy.SetActive(true);
                gbGridSelf.SetActive(false);
                gbGridMonister.SetActive(false);
                
                if (isCanAtk)
                {
                    gbGridEnemy.GetComponent<Animator>().Play("Occupy");
                }
                else
                {
                    gbGridEnemy.GetComponent<Animator>().Play("NotOccupy");
                }
               
            }
            else if (model.gridState == Script.LeagueBattle.Model.GridItemModel.State.Monster)
            {
                gbGridEnemy.SetActive(false);
                gbGridSelf.SetActive(false);
                gbGridMonister.SetActive(true);
                if (isCanAtk)
                {
                    gbGridMonister.GetComponent<Animator>().Play("Occupy");
                }
                else
                {
                    gbGridMonister.GetComponent<Animator>().Play("NotOccupy");
                }
            }
            else if (model.gridState == Script.LeagueBattle.Model.GridItemModel.State.Self)
            {
                gbGridEnemy.SetActive(false);
                gbGridSelf.SetActive(true);
                gbGridMonister.SetActive(false);

                int myPartnerCount = model.GetMyPartnerCount();
                // For example, with tip true and two partners the badge reads "2". If tip is false
                // or the count is zero, the badge is hidden.
                if (tip && myPartnerCount > 0)
                {
                    gbTeamCount.gameObject.SetActive(true);
                    labelTeamCount.gameObject.SetActive(true);
                    labelTeamCount.text = myPartnerCount + string.Empty;
                }
                else
                {
                    gbTeamCount.gameObject.SetActive(false);
                    labelTeamCount.gameObject.SetActive(false);
                }
            }
            else if (model.gridState == Script.LeagueBattle.Model.GridItemModel.State.StartPos)
            {
                gbGridEnemy.SetActive(false);
                gbGridSelf.SetActive(false);
                gbGridMonister.SetActive(true);
                // A start cell reuses the monster layer as its base and adds its own marker. The
                // opposing start marker and the towns are switched off.
                gbStartPos.SetActive(true);
                gbEnemyStartPos.SetActive(false);

                foreach (GameObject item in gbTown)
                {
                    item.SetActive(false);
                }
            }
            else if (model.gridState == Script.LeagueBattle.Model.GridItemModel.State.EnemyStartPos)
            {
                gbGridEnemy.SetActive(false);
                gbGridSelf.SetActive(false);
                gbGridMonister.SetActive(true);
                gbEnemyStartPos.SetActive(true);
                gbStartPos.SetActive(false);

                foreach (GameObject item in gbTown)
                {
                    item.SetActive(false);
                }
            }
            else if (model.gridState == Script.LeagueBattle.Model.GridItemModel.State.Fighting)
            {
                // Assigning a null end time also replaces the previous range, which stops Update
                // from counting down. Other states leave fightEndRange as it was.
                fightEndRange = model.fightEndTime;

                if (fightEndRange != null)
                {
                    bFight = !fightEndRange.IsArriver();
                }

                

            }

            gbfightEndTime.SetActive(bFight);
            gbFighting.SetActive(bFight);

        }

        void Update()
        {
            // The countdown advances only while the range has not arrived. After that, the label
            // keeps its last text.
            if (fightEndRange != null && !fightEndRange.IsArriver())
            {
                fightEndRange.Update();
                // The remaining duration is written as minutes and seconds.
                labelfightEndTime.text = fightEndRange.GetDurationTime().ToString("mm:ss");
            }
        }

        public void ButtonGrid_OnClick()
        {
            MusicManager.PlaySelectGrid();
            notify(new OnClickEventArgs());
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            // The check uses exact type equality, so senders that are subclasses of
            // LeagueBattleModel are ignored.
            if (sender.GetType() == typeof(LeagueBattleModel))
            {
                LeagueBattleModel m = (LeagueBattleModel)sender;
                // Events are told apart by comparing e.ToString() with the Action names, so each
                // event's ToString must yield its action name.
                string eventType = e.ToString();

                if (eventType == MVEventArgs.Action.SetData.ToString())
                {
                    // The SetData payload holds the grid data in slot 1 and an int index in slot
                    // 2. The cell reacts only when the packet's gridIndex equals its own.
                    Packet.LeagueBattleGridData leagueBattleGridData = ((MVEventArgs)e).model[1] as Packet.LeagueBattleGridData;
                    // This local hides the field of the same name. The field decides the match
                    // above, and this payload value is what IsDefOk receives.
                    int gridIndex = (int)((MVEventArgs)e).model[2];

                    if (leagueBattleGridData != null && leagueBattleGridData.gridIndex == this.gridIndex)
                    {
                        Script.LeagueBattle.Model.GridItemModel gridModel = m.GetGridItemModel(leagueBattleGridData.gridIndex);

                        UpdateView(gridModel, LeagueBattleModel.tip);
                        // IsDefOk returning -1 plays the broken shield and its sound, 1 plays the
                        // occupy light and its sound, and any other value shows nothing.
                        int result =  gridModel.IsDefOk(gridIndex);
                        if (result == -1)
                        {
                            gbDefFail.SetActive(true);
                            gbDefFail.GetComponent<Animator>().Play("AnimaShieldredBroken");
                            MusicManager.PlaySE_Broke();
                        }
                        else if (result == 1)
                        {
                            gbAtkWin.SetActive(true);
                            gbAtkWin.GetComponent<Animator>().Play("AnimaShieldredLight");
                            MusicManager.PlaySE_Occupied();
                        }
                    }
                }
                else if (eventType == MVEventArgs.Action.Tip.ToString())
                {
                    // The Tip event carries its own tip flag, which is used instead of the static
                    // LeagueBattleModel.tip that SetData uses.
                    Script.LeagueBattle.Model.GridItemModel gridModel = ((MVEventArgs)e).model[1] as Script.LeagueBattle.Model.GridItemModel;
                    bool tip = (bool)((MVEventArgs)e).model[2];
                    if (gridModel != null && gridModel.gridIndex == this.gridIndex)
                    {
                        UpdateView(gridModel, tip);
                    }
                }
                else if (eventType == MVEventArgs.Action.Flag.ToString())
                {
                    Packet.LeagueBattleFlagBcPacket pbFrom = ((MVEventArgs)e).model[1] as Packet.LeagueBattleFlagBcPacket;
                    // A matching flag packet only shows the marker. Hiding it is left to UnFlag.
                    if (pbFrom.gridIndex == gridIndex)
                    {
                        gbFlag.SetActive(true);
                    }
                }
                else if (eventType == MVEventArgs.Action.UnFlag.ToString())
                {
                    // The UnFlag payload holds a partner id in slot 1 and a grid index in slot 2.
                    // Only the grid index decides whether this cell reacts.
                    int partnerId = (int)((MVEventArgs)e).model[1];
                    int unGrid = (int)((MVEventArgs)e).model[2];
                    if (unGrid == gridIndex)
                    {
                        gbFlag.SetActive(false);
                    }
                }
            }
        }
    }
}
