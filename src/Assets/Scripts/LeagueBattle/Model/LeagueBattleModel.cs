/*
 * Keeps the client-side state of a league territory battle and turns server packets into view
 * notifications. Each frame Update ticks the game, action-point and selected-grid timers, then
 * drains the shared TempData.packetList queue under a lock, handling scores, flags, grid
 * refreshes, action-log entries and grid updates. Grid updates are merged into the static init
 * snapshot by UpdateGridInitData, which rebuilds the fight-state response locally through
 * CreateFightStateRes; Update then compares old and new flags and scores to build log entries and
 * re-applies only the changed grids. Views learn of every change only through notify calls
 * carrying MVEventArgs actions. A snapshot has to be stored before a fight state is built, since
 * most queries read gridInitData.
 */
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.Model;
using Packet;
using Script.LeagueBattle.Model;
using Script.LeagueBattle.View.GridMap;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.LeagueBattle.Model
{
    /// <summary>
    /// Runs as a component on the battle scene object: Start looks up a child transform on it, and
    /// its grid refreshes run as coroutines on it.
    /// </summary>
    public class LeagueBattleModel : BaseComponet
    {
        /// <summary>
        /// Grid models keyed by grid index; built in Start, or in OnNotification in test mode, and
        /// needed by every method that reads mapGrids, such as SetGridState and SetFightState.
        /// </summary>
        public GridMapModel gridMapModel { get; set; }
        /// <summary>
        /// Kind of battle last started: FightMonster sets 1 and FightEnemy sets 2. It is static,
        /// like myTeam and pvpData, so every instance shares the same value.
        /// </summary>
        public static int fightState = 0;
        public static Packet.Partner[] myTeam;
        public static bool monsterWin = false;
        public static PVPData pvpData;
        /// <summary>
        /// Grid index whose model GetSelectItemModel returns; Update ticks that model's cool timer
        /// while selectGridData is set.
        /// </summary>
        public static int selectGridIndex = 0;
        private Packet.LeagueBattleGetBattleOpenStatePacketRes openStateData;
        private Packet.LeagueBattleGetFightStatePacketRes fightStateData;
        private Packet.LeagueBattleGetGridStatePacketRes selectGridData;
        /// <summary>
        /// Seconds WaitAndRefresh waits when a grid's fighting end time has already passed.
        /// </summary>
        private int WaitSecond = 4;
        public GameTimeModel gameTime;
        /// <summary>
        /// Partner ids currently placed on grids. GetCanFightList leaves them out, and SetGridState
        /// frees the partners a grid held before.
        /// </summary>
        public List<long> fightPartner;
        /// <summary>
        /// Partner ids of the team being edited, in slot order; JoinToTeam caps it at three and
        /// uses the count as the next slot.
        /// </summary>
        public List<long> editTeam;
        public int selectFlagIndex = 0;
        /// <summary>
        /// Grid index held by each of the three flag slots, written by SetFlag; -1 means that
        /// slot's flag is removed.
        /// </summary>
        public int[] flagData;
        public long SelectTeamId;
        /// <summary>
        /// Grid ids touched by the latest grid update, refilled by UpdateGridInitData and read by
        /// Update so that only those grids are re-applied.
        /// </summary>
        private List<int> changedGridIndexs = new List<int>();
        private GiftModel giftModel;
        private WpModel wpModel;
        public bool isShowBonusPower = false;
        public Packet.LeagueBattlePvpResultPower serverMyTeamResultPower;
        public Packet.LeagueBattlePvpResultPower serverPkTeamResultPower;

        /// <summary>
        /// Static snapshot of the whole battlefield. Grid updates are merged into it in place, and
        /// CreateFightStateRes, CheckGridState, GetGridPlayer and GetPlayerRank all read it, so it
        /// has to be set before they run.
        /// </summary>
        private static Packet.LeagueBattleGridInitPacketRes gridInitData;
        /// <summary>
        /// Last action-point state from the server: replaced by SyncWp, patched by UseWp and
        /// UpdateWpData.
        /// </summary>
        private static Packet.LeagueBattleGetWpPacketRes wpData;
        private Packet.LeagueBattleGridUpdatePacketBc gridUpdatePacketBc;
        private EventActionData eventActionData;

        private List<TerritoryWarData> territoryWarDatas = new List<TerritoryWarData>(); // | 领土战数据集

        /// <summary>
        /// Gate for the ranking refresh loop: StartRepeatRequestRankingData sets it,
        /// StopRepeatRequestRankingData clears it, and RequestRankingDataAgain checks it before
        /// waiting and again when a response arrives.
        /// </summary>
        bool isCanRepeatRequestRankingData = true;

        /// <summary>
        /// Starts the busy and edit partner lists empty and allocates the three flag slots that
        /// SetFlag writes.
        /// </summary>
        public LeagueBattleModel()
        {
            fightPartner = new List<long>();
            editTeam = new List<long>();
            flagData = new int[3];
            giftModel = new GiftModel();
        }

        /// <summary>
        /// PlayerPrefs key read by IsTeach and written by SaveTeach.
        /// </summary>
        public static string TeachKey = "LeagueBattle.Teach";
        public static int MessageMaxCount = 20;
        /// <summary>
        /// Shared on/off value sent with every Tip notification; SwitchMyTeamTip flips it and all
        /// instances see the change.
        /// </summary>
        public static bool tip = true;

        /// <summary>
        /// Records a monster fight (state 1) and the player's team, then loads the PVE battle view;
        /// with show false only the static fields change.
        /// </summary>
        public static void FightMonster(Packet.Partner[] paramMyTeam, CommonBattleInfo commonBattleInfo, bool show = true)
        {
            fightState = 1;
            myTeam = paramMyTeam;

            if (show)
                ViewManager.LoadView("LeaguePVEBattleViewTop", commonBattleInfo);
        }

        /// <summary>
        /// Records an enemy fight (state 2) with the player's team and the PVP data, then loads the
        /// PVP battle view unless show is false.
        /// </summary>
        public static void FightEnemy(Packet.Partner[] paramMyTeam, PVPData data, CommonBattleInfo commonBattleInfo, bool show = true)
        {
            fightState = 2;
            myTeam = paramMyTeam;
            pvpData = data;

            if (show)
                ViewManager.LoadView("LeaguePVPBattleViewTop", commonBattleInfo);
        }

        private void Awake()
        {

        }

        void Start()
        {
            // In test mode no map is built here; the component subscribes to TestLogin, and
            // OnNotification creates the grid model when that login reports back.
            if (BaseApp.IsTest())
            {
                TestLogin fm = TestLogin.FindObjectOfType(typeof(TestLogin)) as TestLogin;
                fm.addNotify(OnNotification);
            }
            else
            {
                // Outside test mode the grid model is built first and then handed to the
                // GridMapView under the child path, so the view starts from this model.
                gridMapModel = new GridMapModel();
                transform.Find("3D/GridMap").GetComponent<GridMapView>().InitMap(gridMapModel);
            }
        }

        /// <summary>
        /// True until SaveTeach has stored 1 under TeachKey; a missing key reads as 0, so a first
        /// run counts as teaching.
        /// </summary>
        public static bool IsTeach()
        {
            return PlayerPrefs.GetInt(TeachKey, 0) == 0;
        }

        public static void SaveTeach()
        {
            PlayerPrefs.SetInt(TeachKey, 1);
        }

        /// <summary>
        /// Per frame: tick and publish the timers, then drain the queued packets. Each timer is
        /// ticked only once its owner exists: gameTime after SetOpenState, wpModel after
        /// GetWpModel, and the cool timer after SetSelectGridData.
        /// </summary>
        void Update()
        {
            if (gameTime != null)
            {
                gameTime.Update();
                notify(MVEventArgs.GetInstance(MVEventArgs.Action.GameTime, gameTime));
            }

            if (wpModel != null)
            {
                wpModel.Update();
                notify(MVEventArgs.GetInstance(MVEventArgs.Action.WpTime, wpModel));
            }

            // The selected grid's model is looked up through selectGridIndex, and its cool timer
            // is ticked only when SetSelectGridData has given it one.
            if (selectGridData != null)
            {
                GridItemModel model = this.GetSelectItemModel();
                if (model.coolTime != null)
                {
                    model.coolTime.Update();
                    notify(MVEventArgs.GetInstance(MVEventArgs.Action.CoolTime, model.coolTime));
                }
            }

            // The whole drain runs inside a lock on the shared queue list, so code that locks the
            // same list cannot change the queue while packets are handled.
            lock (TempData.packetList)
            {
                // Walks the queue from the start; each handled packet is removed at i, so the next
                // one moves into i. Packets are therefore handled oldest first.
                for (int i = 0; i < TempData.packetList.Count(); )
                {
                    ProtoBuf.IExtensible packet = TempData.packetList[i];
                    // A null entry is removed and the method returns, so any packets behind it
                    // wait for the next frame.
                    if (packet == null)
                    {
                        TempData.packetList.RemoveAt(i);
                        return;
                    }

                    // Score broadcasts go to the views and are followed by a full view refresh.
                    if (packet is Packet.LeagueBattleScoreBcPacket)
                    {
                        this.SetScoreBc((Packet.LeagueBattleScoreBcPacket)packet);
                        notify(MVEventArgs.GetInstance(MVEventArgs.Action.UpdateView));
                    }
                    else if (packet is Packet.LeagueBattleFlagBcPacket)
                    {
                        this.SetFlag((Packet.LeagueBattleFlagBcPacket)packet);
                    }
                    else if (packet is Packet.LeagueBattleRefreshGridStatePacketRes)
                    {
                        // Refresh responses carry one grid's new data, applied through
                        // SetGridState.
                        Packet.LeagueBattleRefreshGridStatePacketRes res = (Packet.LeagueBattleRefreshGridStatePacketRes)packet;
                        this.SetGridState(res.gridData);
                    }
                    else if (packet is Packet.LeagueBattleFightActionPacketBc)
                    {
                        this.AddFightAction((Packet.LeagueBattleFightActionPacketBc)packet);
                    }
                    else if (packet is Packet.LeagueBattleGridUpdatePacketBc)
                    {
                        // Grid updates need the init snapshot to merge into; without it the method
                        // returns with the packet still queued, so it is retried every frame until
                        // the snapshot arrives, and anything queued after it also waits.
                        if (gridInitData == null)
                            return;
                        Packet.LeagueBattleGridUpdatePacketBc gridData = (Packet.LeagueBattleGridUpdatePacketBc)packet;
                        this.gridUpdatePacketBc = gridData;
                        // Updates whose actionIndex is not newer than the snapshot's are removed
                        // from the queue without being applied.
                        if (this.gridUpdatePacketBc.actionIndex <= gridInitData.actionIndex)
                        {
                            TempData.packetList.RemoveAt(i);
                            continue;
                        }
                        // Old flag positions and the enemy score are captured before the merge
                        // because UpdateGridInitData overwrites both in the snapshot objects; the
                        // flags are copied into a new list so the old values survive.
                        int myLeagueId = TeldatiaModuleManager.dataModule.leagueService.LeagueId;
                        Packet.LeagueBattleGridLeague myLeague = gridInitData.leagueInfo.FirstOrDefault(x => x.leagueSid == myLeagueId);
                        Packet.LeagueBattleGridLeague pkLeague = gridInitData.leagueInfo.FirstOrDefault(x => x.leagueSid != myLeagueId);
                        List<int> oldFlagGrids = new List<int>();
                        oldFlagGrids.AddRange(myLeague.flagGridIndex);
                        int oldPkScore = pkLeague.leagueScore;

                        // The merge also rebuilds fightStateData, so the following calls read the
                        // state after the update: busy partners, scores and flags.
                        this.UpdateGridInitData(this.gridUpdatePacketBc);
                        this.AddFight(this.fightStateData.partnerId);
                        this.SetScoreBc(this.fightStateData.score);
                        // Only flags whose grid differs from before the merge are re-sent, so
                        // unchanged flags raise no Flag or UnFlag events. Example: old flags 4, 9,
                        // -1 and new flags 4, 12, -1 call SetFlag only for slot 1.
                        foreach (Packet.LeagueBattleFlagBcPacket flag in this.fightStateData.flagDatas)
                        {
                            if (oldFlagGrids[flag.flagIndex] != flag.gridIndex)
                            {
                                this.SetFlag(flag);
                            }
                        }
                        // Builds at most one action-log entry per action in the update, and only
                        // attack actions with a win or loss result produce one. Player lookups use
                        // the merged snapshot.
                        for (int index = 0; index < gridData.action.Count; index++)
                        {
                            Packet.LeagueBattleGridAction data = gridData.action[index];
                            Packet.LeagueBattleFightActionPacketBc res = null;
                            TerritoryWarData tData = this.GetTerritoryWarData(data.gridInfo.gridId);
                            if (data.actionType == 0)//攻击
                            {
                                // A rival missing from the snapshot's player list gives entry 0
                                // for either a win or a loss, carrying the attacker's name, the
                                // grid's type and its resource value.
                                if (this.GetGridPlayer(data.rivalPlayerId) == null)
                                {
                                    if (data.actionResult == 1 || data.actionResult == 2)
                                    {
                                        res = new Packet.LeagueBattleFightActionPacketBc();
                                        res.actionId = 0;
                                        res.argument.Add(this.GetGridPlayer(data.actionPlayerId).playerName);
                                        res.argument.Add(tData.type.ToString());
                                        res.argument.Add(tData.resoure.ToString());
                                        res.time = TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now);
                                    }
                                }
                                else if (data.actionResult == 1)//胜利
                                {
                                    // With a known rival, a win logs entry 3 with the rival's name
                                    // first and the attacker's name second.
                                    res = new Packet.LeagueBattleFightActionPacketBc();
                                    res.actionId = 3;
                                    Packet.LeagueBattleGridPlayer loser = this.GetGridPlayer(data.rivalPlayerId);
                                    res.argument.Add(loser.playerName);
                                    Packet.LeagueBattleGridPlayer winner = this.GetGridPlayer(data.actionPlayerId);
                                    res.argument.Add(winner.playerName);
                                    res.time = TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now);
                                }
                                else if (data.actionResult == 2)//失败
                                {
                                    // A loss logs entry 5 when the attacker belongs to the
                                    // player's league and 4 otherwise; the arguments are the
                                    // attacker's name, the grid type and the enemy's score gain.
                                    res = new Packet.LeagueBattleFightActionPacketBc();
                                    if (this.GetGridPlayer(data.actionPlayerId).leagueSid == myLeagueId)
                                    {
                                        res.actionId = 5;
                                    }
                                    else
                                    {
                                        res.actionId = 4;
                                    }
                                    // Score is the other league's score after the update minus its
                                    // score before (saved before the merge). For
                                    // example, 120 - 100 gives 20.
                                    Packet.LeagueBattleGridLeague updateLeague = gridData.leagueInfo.FirstOrDefault(x => x.leagueSid != myLeagueId);
                                    int score = 0;
                                    score = updateLeague.leagueScore - oldPkScore;
                                    Packet.LeagueBattleGridPlayer loser = this.GetGridPlayer(data.actionPlayerId);
                                    res.argument.Add(loser.playerName);
                                    res.argument.Add(tData.type.ToString());
                                    res.argument.Add(score.ToString());
                                    res.time = TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now);
                                }
                            }
                            if (res != null)
                                this.AddFightAction(res);
                        }

                        // Each flag of the player's league that moved to a real grid (not -1) logs
                        // entry 8 with the flag slot and the new grid's type; a flag that became
                        // -1 logs nothing. The update's flag list is read at the old list's
                        // positions, so both are expected to hold the same number of flags.
                        Packet.LeagueBattleGridLeague nowLeague = gridData.leagueInfo.FirstOrDefault(x => x.leagueSid == TeldatiaModuleManager.dataModule.leagueService.LeagueId);
                        for (int flagIndex = 0; flagIndex < oldFlagGrids.Count; flagIndex++)
                        {
                            if (nowLeague.flagGridIndex[flagIndex] >= 0 && oldFlagGrids[flagIndex] != nowLeague.flagGridIndex[flagIndex])
                            {
                                Packet.LeagueBattleFightActionPacketBc res = new Packet.LeagueBattleFightActionPacketBc();
                                res.actionId = 8;
                                res.isMyLeague = true;
                                res.argument.Add(flagIndex.ToString());
                                res.argument.Add(this.GetTerritoryWarData(nowLeague.flagGridIndex[flagIndex]).type.ToString());
                                res.time = TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now);
                                if (res != null)
                                    this.AddFightAction(res);
                            }
                        }
                        // Only grids named by this update are re-applied, and each neighbour of a
                        // changed grid gets a Tip notification with the current tip setting.
                        foreach (Packet.LeagueBattleGridData grid in this.fightStateData.gridDatas)
                        {
                            if (this.changedGridIndexs.Contains(grid.gridIndex))
                            {
                                this.SetGridState(grid);
                                foreach (GridItemModel nei in this.GetGridItemModel(grid.gridIndex).GetNeightbor())
                                {
                                    notify(MVEventArgs.GetInstance(MVEventArgs.Action.Tip, nei, tip));
                                }
                            }
                        }
                    }
                    else if (packet is Packet.LeagueBattleJoinPacketBc)
                    {
                        // Join broadcasts are passed on unchanged as a LeaderJoin event.
                        notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.LeaderJoin, packet));
                    }
                    // Handled packets and packets of any other type are both removed here, which
                    // lets the loop move on to the next index.
                    TempData.packetList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Rebuilds a fight-state response from the snapshot instead of asking the server, in the
        /// shape SetFightState takes. It needs gridInitData with both leagues and the player's own
        /// entry, plus a TerritoryWarData row for every grid id.
        /// </summary>
        public Packet.LeagueBattleGetFightStatePacketRes CreateFightStateRes()
        {
            Packet.LeagueBattleGetFightStatePacketRes res = new Packet.LeagueBattleGetFightStatePacketRes();

            int myLeagueId = TeldatiaModuleManager.dataModule.leagueService.LeagueId;
            Packet.LeagueBattleGridLeague myLeague = gridInitData.leagueInfo.FirstOrDefault(x => x.leagueSid == myLeagueId);
            int myPlayerId = TeldatiaModuleManager.dataModule.playerService.playerId;
            
            // Flag slot i of the player's league becomes flag i at that slot's current grid index.
            for (int index = 0; index < myLeague.flagGridIndex.Count; index++)
            {
                res.flagDatas.Add(new Packet.LeagueBattleFlagBcPacket() {
                    flagIndex = index,
                    gridIndex = myLeague.flagGridIndex[index]
                });
            }
            for (int index = 0; index < gridInitData.gridInfo.Count; index++)
            {
                Packet.LeagueBattleGridInfo grid = gridInitData.gridInfo[index];
                TerritoryWarData tData = this.GetTerritoryWarData(grid.gridId);
                Packet.LeagueBattleGridData gridData = new Packet.LeagueBattleGridData();
                // Both the cool time and the fighting end time come from the grid's cooldown, and
                // powerPlusPercent carries the grid's attack count.
                gridData.coolTime = grid.cooldownTime;
                gridData.fightingEndTime = grid.cooldownTime;
                gridData.gridIndex = grid.gridId;
                gridData.missionId = tData.pveMissionId;
                gridData.powerPlusPercent = grid.gridAtkCount;
                gridData.state = this.CheckGridState(grid);
                gridData.teamNumbers = tData.teamNumbers;
                gridData.type = tData.type;
                // Partners are collected only from the player's own teams on grids held by the
                // player's league. Each id is kept once per grid and once in the response-wide
                // list that AddFight marks busy.
                if (grid.occupyLeagueSid == myLeagueId)
                {
                    for (int i = 0; i < grid.gridTeam.Count; i++)
                    {
                        if (grid.gridTeam[i].playerId == myPlayerId)
                        {
                            foreach (long id in grid.gridTeam[i].usePartnerId)
                            {
                                if (!gridData.myPartnerIds.Contains(id))
                                {
                                    gridData.myPartnerIds.Add(id);
                                }
                                if (!res.partnerId.Contains(id))
                                {
                                    res.partnerId.Add(id);
                                }
                            }
                        }
                    }
                }
                res.gridDatas.Add(gridData);
            }
            // The snapshot has no win, loss or tie counts, so they are set to 0; isLeader compares
            // the league president's id with the player's id.
            res.myLeagueData = new Packet.LeagueBattleLeagueData()
            {
                isLeader = myLeague.presidentSid == myPlayerId,
                leagueLose = 0,
                leagueWin = 0,
                leagueTie = 0,
                leagueName = myLeague.leagueName,
                leaguePartnerId = myLeague.showPartnerId
            };
            Packet.LeagueBattleGridLeague pkLeague = gridInitData.leagueInfo.FirstOrDefault(x => x.leagueSid != myLeagueId);
            res.pkLeagueData = new Packet.LeagueBattleLeagueData()
            {
                isLeader = false,
                leagueLose = 0,
                leagueWin = 0,
                leagueTie = 0,
                leagueName = pkLeague.leagueName,
                leaguePartnerId = pkLeague.showPartnerId
            };
            Packet.LeagueBattleGridPlayer player = gridInitData.leaguePlayer.FirstOrDefault(x => x.playerId == myPlayerId);
            // Only the player's score, rank and both league resources come from the snapshot; the
            // other score fields are filled with -1 or empty strings.
            res.score = new Packet.LeagueBattleScoreBcPacket()
            {
                myScore = player.nowScore,
                myNumber = this.GetPlayerRank(myPlayerId),
                myResource = myLeague.leagueScore,
                enemyResource = pkLeague.leagueScore,
                actionPoint = 0,
                partnerId = -1,
                playerName = string.Empty,
                playerRank = -1,
                beatTeamCount = -1,
                leagueName = string.Empty,
                lastAddWpTime = -1
            };
            res.score.gridData.AddRange(res.gridDatas);
            // Action-point fields start at zero and SyncWp later fills them through SetWpData; the
            // maximum comes from the parameter table.
            res.lastAddWpTime = 0;
            res.actionPoint = 0;
            res.actionPointMax = (int)ParameterData.Find(ParameterEnum.TERRITORYWAR_WP_LIMIT);
            res.alreadyRecoverWpTiems = 0;
            return res;
        }

        /// <summary>
        /// Builds one grid's state response locally, taking grid data from fightStateData and team
        /// rows from the snapshot's gridTeam list. A grid with no model or no fight-state entry
        /// gets a bare RESIDENT entry with only its mission id from the table.
        /// </summary>
        public Packet.LeagueBattleGetGridStatePacketRes CreateLeagueBattleGetGridStatePacketRes(int gridIndex)
        {
            GridItemModel gridItemModel = this.GetGridItemModel(gridIndex);
            Packet.LeagueBattleGridData gridData = this.fightStateData.gridDatas.FirstOrDefault(x => x.gridIndex == gridIndex);
            Packet.LeagueBattleGetGridStatePacketRes res = new Packet.LeagueBattleGetGridStatePacketRes();
            if (gridItemModel != null && gridData != null)
            {
                Packet.LeagueBattleGetGridStatePacket send = new Packet.LeagueBattleGetGridStatePacket();
                send.gridIndex = gridIndex;
                res.gridData = gridData;
                int myPlayerId = TeldatiaModuleManager.dataModule.playerService.playerId;

                Packet.LeagueBattleGridInitPacketRes oldInitData = this.GetLeagueBattleGridInitPacketRes();
                // Linear search for the grid in the snapshot; the loop stops at the first match.
                for (int i = 0; i < oldInitData.gridInfo.Count; i++)
                {
                    if (oldInitData.gridInfo[i].gridId == gridIndex)
                    {
                        Packet.LeagueBattleGridInfo grid = oldInitData.gridInfo[i];
                        foreach (Packet.LeagueBattleGridTeam team in grid.gridTeam)
                        {
                            Packet.LeagueBattleTeamData teamData = new Packet.LeagueBattleTeamData();
                            teamData.teamId = team.teamId;
                            Packet.LeagueBattleGridPlayer pData = this.GetGridPlayer(team.playerId);
                            teamData.playerName = pData.playerName;
                            // own marks the player's own teams, which AddFightTeam uses to decide
                            // which partners to mark busy.
                            teamData.own = team.playerId == myPlayerId;
                            teamData.partnerIds.AddRange(team.usePartnerId);
                            teamData.totalPower = team.totalPower;
                            res.teamData.Add(teamData);
                        }
                        break;
                    }
                }

            }
            else
            {
                res.gridData = new Packet.LeagueBattleGridData();
                res.gridData.gridIndex = gridIndex;
                res.gridData.state = (int)InitPlayerData.STATE.RESIDENT;
                res.gridData.missionId = this.GetTerritoryWarData(gridIndex).pveMissionId;
            }

            return res;
        }

        /// <summary>
        /// Wraps the grid data and team list as a successful refresh response (error 0), so
        /// refreshes built locally have the same shape as server ones.
        /// </summary>
        public Packet.LeagueBattleRefreshGridStatePacketRes CreateLeagueBattleRefreshGridStatePacketRes(int gridIndex)
        {
            Packet.LeagueBattleRefreshGridStatePacketRes res = new Packet.LeagueBattleRefreshGridStatePacketRes();
            res.errorCode = 0;
            res.gridData = this.fightStateData.gridDatas.FirstOrDefault(x => x.gridIndex == gridIndex);
            res.teamData.AddRange(CreateLeagueBattleGetGridStatePacketRes(gridIndex).teamData);
            return res;
        }

        /// <summary>
        /// Asks the server for a new snapshot. On error code 0 it stores the snapshot, builds and
        /// applies the fight state from it, then syncs action points. The order matters:
        /// CreateFightStateRes reads the snapshot, and SetWpData only writes into fightStateData
        /// once that exists.
        /// </summary>
        public void ReGetInitPacket()
        {
            Packet.LeagueBattleGridInitPacket send = new Packet.LeagueBattleGridInitPacket();
            BaseApp.SendPackOnece(send, delegate(Packet.LeagueBattleGridInitPacketRes packetRes)
            {
                if (packetRes.errorCode != 0)
                    return;
                this.SetGridInitData(packetRes);
                Packet.LeagueBattleGetFightStatePacketRes res = CreateFightStateRes();
                this.SetFightState(res);
                this.SyncWp();
            }, true);
        }

        /// <summary>
        /// Clearing the static snapshot makes Update leave grid updates queued until
        /// ReGetInitPacket stores a new one.
        /// </summary>
        public void ClearStaticData()
        {
            gridInitData = null;
        }

        public Packet.LeagueBattleGetGridStatePacketRes GetSelectGridData()
        {
            return selectGridData;
        }

        /// <summary>
        /// Loads the territory table on first use, or again whenever the cached list is empty, then
        /// finds rows by id; an unknown id returns null.
        /// </summary>
        public TerritoryWarData GetTerritoryWarData(long id)
        {
            if (territoryWarDatas == null || territoryWarDatas.Count <= 0)
                territoryWarDatas = TeldatiaModuleManager.dataModule.LoadSourceData<TerritoryWarData>().ToList();
            return territoryWarDatas.FirstOrDefault(x => x.id == id);
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins: a running cooldown gives
        /// WAIT_OTHER_REMOVE, then own start grid gives START, own league's grid gives JY, enemy
        /// start gives ENEMY_START, enemy's grid gives PQ, else RESIDENT. Example: an own-league
        /// grid whose cooldown ends 30 seconds from now is WAIT_OTHER_REMOVE, not JY.
        /// </summary>
        public int CheckGridState(Packet.LeagueBattleGridInfo gridInfo)
        {
            DateTime openTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(gridInfo.cooldownTime);
            // The cooldown is a server time, converted to local time so it can be compared with
            // the local clock.
            TimeSpan showSpan = openTime - TeldatiaModuleManager.timeModule.Now;
            if (showSpan.Ticks > 0)
            {
                return (int)InitPlayerData.STATE.WAIT_OTHER_REMOVE;
            }

            int myLeagueId = TeldatiaModuleManager.dataModule.leagueService.LeagueId;
            Packet.LeagueBattleGridLeague myLeague = gridInitData.leagueInfo.FirstOrDefault(x => x.leagueSid == myLeagueId);
            if (myLeague.startGridIndex.Contains(gridInfo.gridId))
            {
                return (int)InitPlayerData.STATE.START;
            }
            if (gridInfo.occupyLeagueSid == myLeagueId)
            { 
                return (int)InitPlayerData.STATE.JY;
            }
            Packet.LeagueBattleGridLeague pkLeague = gridInitData.leagueInfo.FirstOrDefault(x => x.leagueSid != myLeagueId);
            if (pkLeague.startGridIndex.Contains(gridInfo.gridId))
            {
                return (int)InitPlayerData.STATE.ENEMY_START;
            }
            if (gridInfo.occupyLeagueSid == pkLeague.leagueSid)
            {
                return (int)InitPlayerData.STATE.PQ;
            }
            return (int)InitPlayerData.STATE.RESIDENT;
        }

        /// <summary>
        /// Looks the player up in the snapshot; an id not in it returns null.
        /// </summary>
        public Packet.LeagueBattleGridPlayer GetGridPlayer(int playerId)
        {
            return gridInitData.leaguePlayer.FirstOrDefault(x => x.playerId == playerId);
        }

        /// <summary>
        /// Rank is one plus the count of higher scores, so equal scores share a rank. Example:
        /// scores 50, 30, 30 and 10 give ranks 1, 2, 2 and 4.
        /// </summary>
        public int GetPlayerRank(int playerId)
        {
            int score = gridInitData.leaguePlayer.FirstOrDefault(x => x.playerId == playerId).nowScore;
            List<int> scores = gridInitData.leaguePlayer.Select(x => x.nowScore).OrderByDescending(x => x).ToList();
            for (int i = 0; i < scores.Count; i++)
            {
                if (scores[i] == score)
                {
                    return i + 1;
                }
            }
            return scores.Count;
        }

        /// <summary>
        /// Reads the flag's grid from the snapshot rather than from flagData; returns -1 when the
        /// player's league is not in the snapshot.
        /// </summary>
        public int GetFlagPosition(int flagIndex)
        {
            Packet.LeagueBattleGridLeague league = gridInitData.leagueInfo.FirstOrDefault(x => x.leagueSid == TeldatiaModuleManager.dataModule.leagueService.LeagueId);
            if (league == null)
                return -1;
            return league.flagGridIndex[flagIndex];
        }

        /// <summary>
        /// Stores the chosen grid's state and starts the selected model's cool timer running from
        /// now to the grid's cooldown, which Update then ticks each frame. The model is picked
        /// through selectGridIndex, so that index has to point at this grid already.
        /// </summary>
        public void SetSelectGridData(Packet.LeagueBattleGetGridStatePacketRes selectGridData)
        {
            this.selectGridData = selectGridData;
            this.GetSelectItemModel().coolTime = new TimeRange();
            this.GetSelectItemModel().coolTime.StartTimer(GameTimeModel.Now(), GameTimeModel.ConvertToLocalTime(selectGridData.gridData.coolTime));
            notify(MVEventArgs.GetInstance(MVEventArgs.Action.SelectGridData, selectGridData, this.GetTeamCount(selectGridData)));
        }

        /// <summary>
        /// Moves a flag slot to a new grid and tells the views: a new value of -1 sends only UnFlag
        /// for the old grid, a move from a real grid sends UnFlag then Flag, and a slot holding a
        /// negative value sends only Flag.
        /// </summary>
        public void SetFlag(Packet.LeagueBattleFlagBcPacket flag)
        {
            int oldIndex = this.flagData[flag.flagIndex];
            this.flagData[flag.flagIndex] = flag.gridIndex;
            if (flag.gridIndex == -1)
            {
                notify(MVEventArgs.GetInstance(MVEventArgs.Action.UnFlag, flag.flagIndex, oldIndex));
            }
            else if (oldIndex >= 0)
            {
                notify(MVEventArgs.GetInstance(MVEventArgs.Action.UnFlag, flag.flagIndex, oldIndex));
                notify(MVEventArgs.GetInstance(MVEventArgs.Action.Flag, flag));
            }
            else
            {
                notify(MVEventArgs.GetInstance(MVEventArgs.Action.Flag, flag));
            }
        }

        /// <summary>
        /// True when any flag slot currently holds this grid index.
        /// </summary>
        public bool IsFlag(int gridIndex)
        {
            foreach (int flagGrid in this.flagData)
            {
                if (flagGrid == gridIndex)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Creates the action-point model on the first call and returns the same one afterwards.
        /// </summary>
        public WpModel GetWpModel()
        {
            if (wpModel == null)
                wpModel = new WpModel(this);
            return wpModel;
        }

        public Packet.LeagueBattleLeagueData GetPkLeagueData()
        {
            return this.fightStateData.pkLeagueData;
        }

        /// <summary>
        /// Only forwards the score packet to the views; no score is stored here.
        /// </summary>
        public void SetScoreBc(Packet.LeagueBattleScoreBcPacket res)
        {
            notify(MVEventArgs.GetInstance(MVEventArgs.Action.ScoreBC, res));
        }

        private void SetFightWaitPacket(Packet.LeagueBattleGridData data)
        {
            // Only grids waiting out a cooldown get a timed refresh.
            if (data.state == (int)InitPlayerData.STATE.WAIT_OTHER_REMOVE)
            {
                this.StopCoroutine(WaitAndRefresh(data));
                this.StartCoroutine(WaitAndRefresh(data));
            }
        }

        /// <summary>
        /// Waits until the grid's fighting end time, cut down to whole seconds, or WaitSecond once
        /// it has passed; an end 2.7 seconds ahead waits 2 seconds. It then recomputes the grid's
        /// state and applies it. If CheckGridState still gives WAIT_OTHER_REMOVE, SetGridState
        /// schedules another wait, so the refresh repeats until the cooldown is over.
        /// </summary>
        private IEnumerator WaitAndRefresh(Packet.LeagueBattleGridData data)
        {
            Packet.LeagueBattleRefreshGridStatePacket send = new Packet.LeagueBattleRefreshGridStatePacket();
            send.gridIndex = data.gridIndex;
            DateTime fightingEndTime = GameTimeModel.ConvertToLocalTime(data.fightingEndTime);
            int waitTime = 0;
            if (fightingEndTime > GameTimeModel.Now())
            {
                TimeSpan ts = fightingEndTime - GameTimeModel.Now();
                waitTime = (int)ts.TotalSeconds;
            }
            else
            {
                waitTime = WaitSecond;
            }
            yield return new WaitForSeconds(waitTime);
            int myLeagueId = TeldatiaModuleManager.dataModule.leagueService.LeagueId;
            // Entries are looked up again after the wait because a grid update may have rebuilt
            // fightStateData meanwhile; the state set on this entry is what the refresh response
            // below carries.
            Packet.LeagueBattleGridLeague pkLeague = gridInitData.leagueInfo.FirstOrDefault(x => x.leagueSid != myLeagueId);
            Packet.LeagueBattleGridInfo gridInfo = gridInitData.gridInfo.FirstOrDefault(x => x.gridId == data.gridIndex);
            Packet.LeagueBattleGridData gridData = fightStateData.gridDatas.FirstOrDefault(x => x.gridIndex == data.gridIndex);
            // After the wait, ownership is read from the snapshot. Any other grid takes its
            // state from CheckGridState.
            if (gridInfo.occupyLeagueSid == myLeagueId)
            {
                // An owned grid becomes JY or PQ at once, without CheckGridState's cooldown and
                // start-grid checks.
                gridData.state = (int)InitPlayerData.STATE.JY;
            }
            else if (gridInfo.occupyLeagueSid == pkLeague.leagueSid)
            {
                gridData.state = (int)InitPlayerData.STATE.PQ;
            }
            else
            {
                gridData.state = this.CheckGridState(gridInfo);
            }
            Packet.LeagueBattleRefreshGridStatePacketRes packetRes = CreateLeagueBattleRefreshGridStatePacketRes(data.gridIndex);
            this.SetGridState(packetRes.gridData);
            // Finds the refreshed grid's model and sends a Tip notification to each of its
            // neighbours, stopping at the first match.
            foreach (DictionaryEntry pair in this.gridMapModel.mapGrids)
            {
                GridItemModel itemModel = pair.Value as GridItemModel;
                if (itemModel.gridIndex == packetRes.gridData.gridIndex)
                {
                    foreach (GridItemModel nei in itemModel.GetNeightbor())
                    {
                        notify(MVEventArgs.GetInstance(MVEventArgs.Action.Tip, nei, tip));
                    }
                    break;
                }
            }
            yield break;
        }

        /// <summary>
        /// Replaces the static snapshot without rebuilding the fight state, so callers follow it
        /// with CreateFightStateRes and SetFightState, as ReGetInitPacket does.
        /// </summary>
        public void SetGridInitData(Packet.LeagueBattleGridInitPacketRes res)
        {
            gridInitData = res;
        }

        /// <summary>
        /// Merges a grid update into the snapshot in place: each action's grid replaces the stored
        /// grid's fields, or is appended if new, and the acting and rival players' scores are
        /// overwritten. League scores change for every league, flag positions only for the player's
        /// league. Finally fightStateData is rebuilt from the merged snapshot; gridInitData has to
        /// be set.
        /// </summary>
        public void UpdateGridInitData(Packet.LeagueBattleGridUpdatePacketBc updateBc)
        {
            gridUpdatePacketBc = updateBc;
            // Cleared first so the list names only the grids of this update.
            this.changedGridIndexs.Clear();
            for (int index = 0; index < updateBc.action.Count; index++)
            {
                Packet.LeagueBattleGridInfo updateBcGrid = updateBc.action[index].gridInfo;
                Packet.LeagueBattleGridInfo oldGrid = gridInitData.gridInfo.FirstOrDefault(x => x.gridId == updateBcGrid.gridId);
                if (oldGrid == null)
                {
                    gridInitData.gridInfo.Add(updateBcGrid);
                }
                else
                {
                    for (int oldIndex = 0; oldIndex < gridInitData.gridInfo.Count; oldIndex++)
                    {
                        if (gridInitData.gridInfo[oldIndex].gridId == updateBcGrid.gridId)
                        {
                            gridInitData.gridInfo[oldIndex].cooldownTime = updateBcGrid.cooldownTime;
                            gridInitData.gridInfo[oldIndex].flagIndex = updateBcGrid.flagIndex;
                            gridInitData.gridInfo[oldIndex].gridAtkCount = updateBcGrid.gridAtkCount;
                            gridInitData.gridInfo[oldIndex].gridId = updateBcGrid.gridId;
                            // The team list is replaced as a whole, so teams absent from the
                            // update are dropped from the grid.
                            gridInitData.gridInfo[oldIndex].gridTeam.Clear();
                            gridInitData.gridInfo[oldIndex].gridTeam.AddRange(updateBcGrid.gridTeam);
                            gridInitData.gridInfo[oldIndex].occupyLeagueSid = updateBcGrid.occupyLeagueSid;
                            break;
                        }
                    }
                }
                Packet.LeagueBattleGridPlayer actionPlayer = this.GetGridPlayer(updateBc.action[index].actionPlayerId);
                // Players not in the snapshot are skipped, so a missing rival does not stop the
                // merge.
                if (actionPlayer != null)
                {
                    actionPlayer.nowScore = updateBc.action[index].actionPlayerScore;
                }
                Packet.LeagueBattleGridPlayer rivalPlayer = this.GetGridPlayer(updateBc.action[index].rivalPlayerId);
                if (rivalPlayer != null)
                {
                    rivalPlayer.nowScore = updateBc.action[index].rivalPlayerScore;
                }

                // A grid hit by several actions is listed once per action.
                this.changedGridIndexs.Add(updateBc.action[index].gridInfo.gridId);
            }
            for (int index = 0; index < updateBc.leagueInfo.Count; index++)
            {
                Packet.LeagueBattleGridLeague updateBcLeague = updateBc.leagueInfo[index];
                Packet.LeagueBattleGridLeague oldLeague = gridInitData.leagueInfo.FirstOrDefault(x => x.leagueSid == updateBcLeague.leagueSid);
                if (oldLeague != null)
                {
                    oldLeague.leagueScore = updateBcLeague.leagueScore;
                    if (oldLeague.leagueSid == TeldatiaModuleManager.dataModule.leagueService.LeagueId)
                    {
                        oldLeague.flagGridIndex.Clear();
                        oldLeague.flagGridIndex.AddRange(updateBcLeague.flagGridIndex);
                    }
                }
            }
            // Rebuilt last so it reflects the merged grids, leagues and scores.
            this.fightStateData = null;
            this.fightStateData = CreateFightStateRes();
        }

        /// <summary>
        /// Applies a full fight state: marks its partners busy, places every flag, applies every
        /// grid, sends Tip for map grids the response does not mention, and finally sends
        /// FightState. gridMapModel has to exist whenever the response carries grid data.
        /// </summary>
        public void SetFightState(Packet.LeagueBattleGetFightStatePacketRes res)
        {
            this.fightStateData = res;
            this.AddFight(res.partnerId);
            if (res.flagDatas != null)
            {
                foreach (Packet.LeagueBattleFlagBcPacket flag in res.flagDatas)
                {
                    this.SetFlag(flag);
                }
            }
            if (res.gridDatas != null)
            {
                List<int> gridIndexs = new List<int>();
                foreach (Packet.LeagueBattleGridData grid in res.gridDatas)
                {
                    this.SetGridState(grid);
                    gridIndexs.Add(grid.gridIndex);
                }
                foreach (DictionaryEntry pair in this.gridMapModel.mapGrids)
                {
                    GridItemModel itemModel = pair.Value as GridItemModel;
                    if (!gridIndexs.Contains(itemModel.gridIndex))
                    {
                        notify(MVEventArgs.GetInstance(MVEventArgs.Action.Tip, itemModel, tip));
                    }
                }
            }
            notify(MVEventArgs.GetInstance(MVEventArgs.Action.FightState, res));
        }

        public Packet.LeagueBattleGetFightStatePacketRes GetFightState()
        {
            return fightStateData;
        }

        /// <summary>
        /// Copies the latest server action points into the fight state and restarts the WP timer;
        /// nothing happens before a fight state exists. It uses the wpModel field directly, so
        /// GetWpModel, which SetOpenState calls, has to have run.
        /// </summary>
        public void SetWpData()
        {
            if (fightStateData != null)
            {
                fightStateData.lastAddWpTime = wpData.nextRecoverTime;
                fightStateData.actionPoint = wpData.wpAmount;
                this.wpModel.SetWpStartTime(this.fightStateData);
            }
        }

        /// <summary>
        /// Only the amount changes; the recovery time and the fight state keep their values until
        /// the next SetWpData.
        /// </summary>
        public void UpdateWpData(Packet.BuyWpPacketRes res)
        {
            if (wpData != null)
                wpData.wpAmount = res.wpAmount;
        }

        /// <summary>
        /// Stores the opening info, passes the opening time to TempData.clear, and creates the game
        /// timer that Update then ticks. It also makes sure wpModel exists and gives it the
        /// player's coin count.
        /// </summary>
        public void SetOpenState(Packet.LeagueBattleGetBattleOpenStatePacketRes res)
        {
            this.openStateData = res;
            TempData.clear(res.openTime);
            this.gameTime = new GameTimeModel(res);
            this.GetWpModel().SetEcoin(OutSideData.GetCoin());
            notify(MVEventArgs.GetInstance(MVEventArgs.Action.OpenState, res));
        }

        public Packet.LeagueBattleGetBattleOpenStatePacketRes GetOpenState()
        {
            return this.openStateData;
        }

        /// <summary>
        /// Replaces the static wpData with the server's answer and applies it to the fight state.
        /// </summary>
        public void SyncWp()
        {
            Packet.LeagueBattleGetWpPacket send = new Packet.LeagueBattleGetWpPacket();
            BaseApp.SendPackOnece<Packet.LeagueBattleGetWpPacketRes>(send, delegate(Packet.LeagueBattleGetWpPacketRes wpRes)
            {
                wpData = wpRes;
                this.SetWpData();
            }, true);
        }

        /// <summary>
        /// After an attack the response carries the remaining action points and recovery time,
        /// which are written into wpData and applied; wpData has to be set by SyncWp first.
        /// </summary>
        public void UseWp(Packet.LeagueBattleSetGridAtkPacketRes res)
        {
            wpData.wpAmount = res.wpAmount;
            wpData.nextRecoverTime = res.lastRecoverTime;
            this.SetWpData();
        }

        public DateTime GetOpenFightTime()
        {
            return this.gameTime.openTime;
        }

        /// <summary>
        /// Returns null with no selected grid or team list, or when SelectTeamId matches no team.
        /// </summary>
        public Packet.LeagueBattleTeamData GetSelectTeamData()
        {
            if (this.selectGridData == null || this.selectGridData.teamData == null)
                return null;
            return this.selectGridData.teamData.FirstOrDefault(x => x.teamId == SelectTeamId);
        }

        /// <summary>
        /// Returns null when nothing is selected but an empty list when the team id is not found;
        /// the ids are copied into a new list.
        /// </summary>
        public List<long> GetTeamPartnerIds(long teamId)
        {
            if (this.selectGridData == null || this.selectGridData.teamData == null)
                return null;
            List<long> ids = new List<long>();
            Packet.LeagueBattleTeamData selectTeam = this.selectGridData.teamData.FirstOrDefault(x => x.teamId == teamId);
            if (selectTeam != null && selectTeam.partnerIds != null)
            {
                foreach (long id in selectTeam.partnerIds)
                {
                    ids.Add(id);
                }
            }
            return ids;
        }

        /// <summary>
        /// Collects the partner ids of every team on the selected grid into one array, duplicates
        /// included.
        /// </summary>
        public long[] GetSelectPartnerIds()
        {
            if (this.selectGridData == null || this.selectGridData.teamData == null)
                return null;
            List<long> ids = new List<long>();
            foreach (Packet.LeagueBattleTeamData team in this.selectGridData.teamData)
            {
                if (team.partnerIds != null)
                {
                    foreach (long id in team.partnerIds)
                    {
                        ids.Add(id);
                    }
                }
            }
            return ids.ToArray();
        }

        /// <summary>
        /// Applies one grid's data to its model, frees the partners the model held before,
        /// schedules a refresh for a cooling grid and sends the views the data together with the
        /// previous state.
        /// </summary>
        public void SetGridState(Packet.LeagueBattleGridData data)
        {
            GridItemModel model = (GridItemModel)this.gridMapModel.mapGrids[data.gridIndex];
            int oldState = (int)model.gridState;
            List<long> oldPartnerIds = model.SetGridData(data);
            this.RemoveFightTeam(oldPartnerIds);
            this.SetFightWaitPacket(data);
            notify(MVEventArgs.GetInstance(MVEventArgs.Action.SetData, data, oldState));
        }

        /// <summary>
        /// Flips the shared tip setting and resends it to every grid.
        /// </summary>
        public void SwitchMyTeamTip()
        {
            tip = !tip;
            this.SetMyTeamTip();
        }

        /// <summary>
        /// Sends the current tip setting to every grid model.
        /// </summary>
        public void SetMyTeamTip()
        {
            foreach (DictionaryEntry pair in this.gridMapModel.mapGrids)
            {
                GridItemModel model = pair.Value as GridItemModel;
                notify(MVEventArgs.GetInstance(MVEventArgs.Action.Tip, model, tip));
            }
        }

        public Packet.LeagueBattleGridInitPacketRes GetLeagueBattleGridInitPacketRes()
        {
            return gridInitData;
        }

        public GridItemModel GetGridItemModel(int gridIndex)
        {
            return (GridItemModel)this.gridMapModel.mapGrids[gridIndex];
        }

        /// <summary>
        /// Model of the grid at selectGridIndex.
        /// </summary>
        public GridItemModel GetSelectItemModel()
        {
            return this.GetGridItemModel(selectGridIndex);
        }

        /// <summary>
        /// Reads fightStateData, so a fight state has to be set first.
        /// </summary>
        public bool IsLeader()
        {
            return this.fightStateData.myLeagueData.isLeader;
        }

        /// <summary>
        /// Counts only teams with at least one partner id.
        /// </summary>
        public int GetTeamCount(Packet.LeagueBattleGetGridStatePacketRes data)
        {
            int count = 0;
            foreach (Packet.LeagueBattleTeamData team in data.teamData)
            {
                if (team.partnerIds != null && team.partnerIds.Count > 0)
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Keeps the service's partner order, not the order of the ids, and drops ids the service
        /// does not know.
        /// </summary>
        public List<Packet.Partner> ChangeListToPartner(List<long> ids)
        {
            List<Packet.Partner> allPartner = TeldatiaModuleManager.dataModule.leagueBattlePartnerService.partners;

            return allPartner.Where(x => { foreach (long id in ids) { if (x.id == id) return true; } return false; }).ToList();
        }

        public Packet.Partner[] ChangeIdToPartner(long[] ids, int teamCount = 3)
        {
            List<long> idList = new List<long>();
            idList.AddRange(ids);
            return ChangeIdToPartner(idList, teamCount);
        }

        /// <summary>
        /// Returns a fixed-size array in which found partners fill slots from index 0 in id order
        /// and unused slots stay null. Example: ids 7, 99 and 12 with 99 unknown give partner 7,
        /// partner 12, null for teamCount 3. At most teamCount ids may match.
        /// </summary>
        public Packet.Partner[] ChangeIdToPartner(List<long> ids, int teamCount = 3)
        {
            List<Packet.Partner> allPartner = TeldatiaModuleManager.dataModule.leagueBattlePartnerService.partners;
            List<Packet.Partner> selectedPartner = new List<Packet.Partner>();
            foreach (long id in ids)
            {
                Packet.Partner partner = allPartner.FirstOrDefault(x => x.id == id);
                if (partner != null)
                {
                    selectedPartner.Add(partner);
                }
            }
            Packet.Partner[] mTeam = new Packet.Partner[teamCount];
            if (selectedPartner != null)
            {
                for (int index = 0; index < selectedPartner.Count; index++)
                {
                    mTeam[index] = selectedPartner[index];
                }
            }
            return mTeam;
        }

        public bool isExistPartner(long id)
        {
            List<Packet.Partner> allPartner = TeldatiaModuleManager.dataModule.leagueBattlePartnerService.partners;
            foreach (Packet.Partner p in allPartner)
            {
                if (p.id == id)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Partners from the service that are not already placed on a grid.
        /// </summary>
        public List<Packet.Partner> GetCanFightList()
        {
            List<Packet.Partner> allPartner = TeldatiaModuleManager.dataModule.leagueBattlePartnerService.partners;
            return allPartner.Where(x => !fightPartner.Contains(x.id)).ToList();
        }

        /// <summary>
        /// Frees partners; ids not in the busy list are ignored.
        /// </summary>
        public void RemoveFightTeam(List<long> partnerIds)
        {
            foreach (long id in partnerIds)
            {
                fightPartner.Remove(id);
            }
        }

        /// <summary>
        /// Marks busy only the partners of teams flagged own, each at most once; a null list is
        /// ignored.
        /// </summary>
        public void AddFightTeam(List<Packet.LeagueBattleTeamData> team)
        {
            if (team == null)
                return;
            foreach (Packet.LeagueBattleTeamData data in team)
            {
                if (data.own && data.partnerIds != null)
                {
                    foreach (long id in data.partnerIds)
                    {
                        if (!fightPartner.Contains(id))
                        {
                            fightPartner.Add(id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks every id busy, skipping those already in the list.
        /// </summary>
        public void AddFight(List<long> team)
        {
            foreach (long id in team)
            {
                if (!fightPartner.Contains(id))
                {
                    fightPartner.Add(id);
                }
            }
        }

        /// <summary>
        /// Empties the edit team from the last slot back, so each RemoveTeam notification carries
        /// that partner's current slot, then fills up to three slots with the free partners of
        /// highest tempPower.
        /// </summary>
        public void AutoTeam()
        {
            List<Packet.Partner> canList = this.GetCanFightList();
            List<Packet.Partner> autoList = canList.OrderByDescending(x => x.tempPower).ToList();
            for (int i = editTeam.Count - 1; i >= 0; i--)
            {
                this.RemoveFromTeam(editTeam[i]);
            }
            for (int i = 0; i < autoList.Count && i < 3; i++)
            {
                this.JoinToTeam(autoList[i].id);
            }
        }

        /// <summary>
        /// Adds a known partner to the next free slot and notifies with that slot; unknown ids and
        /// a full team of three are ignored.
        /// </summary>
        public void JoinToTeam(long id)
        {
            if (!isExistPartner(id))
                return;
            int pos = GetEditTeamCanPos();
            if (pos > 2)
                return;
            editTeam.Add(id);
            notify(MVEventArgs.GetInstance(MVEventArgs.Action.JoinTeam, id, pos, true));
        }

        /// <summary>
        /// Notifies with the slot the id had; when the id is not in the team the slot is -1 and the
        /// notification still goes out.
        /// </summary>
        public void RemoveFromTeam(long id)
        {
            int pos = editTeam.IndexOf(id);
            editTeam.Remove(id);
            notify(MVEventArgs.GetInstance(MVEventArgs.Action.RemoveTeam, id, pos, false));
        }

        /// <summary>
        /// The next free slot is the current count, since slots are filled in order.
        /// </summary>
        private int GetEditTeamCanPos()
        {
            return editTeam.Count;
        }

        public bool IsJoinEditTeam(long parnterId)
        {
            return editTeam.Contains(parnterId);
        }

        /// <summary>
        /// Sums the service's battle power over the edit team's partners that the service knows.
        /// </summary>
        public int GetEditTeamPower()
        {
            int power = 0;
            List<Packet.Partner> editPartners = this.ChangeListToPartner(editTeam);
            foreach (Packet.Partner p in editPartners)
            {
                power += TeldatiaModuleManager.dataModule.leagueBattlePartnerService.GetPartnerBattlePower(p.id);
            }
            return power;
        }

        /// <summary>
        /// Each entry is both kept in the shared TempData.actionList and sent to the views.
        /// </summary>
        public void AddFightAction(Packet.LeagueBattleFightActionPacketBc action)
        {
            EventActionData data = new EventActionData(action);
            TempData.actionList.Add(data);
            notify(MVEventArgs.GetInstance(MVEventArgs.Action.FightAction, data));
        }

        /// <summary>
        /// The gift model is fed only a non-null response, but views are notified either way, with
        /// null too.
        /// </summary>
        public void SetRankData(Packet.LeagueBattleGetRankingPacketRes res)
        {
            if (res != null)
            {
                this.giftModel.SetData(res);
            }
            notify(MVEventArgs.GetInstance(MVEventArgs.Action.RankData, res));
        }

        #region 反复请求排行榜数据 | 开始-停止

        /// <summary>
        /// 开始重复请求排行榜数据
        /// </summary>
        public void StartRepeatRequestRankingData()
        {
            // Opens the gate and starts a round on ViewManager.Inst, so the loop runs on that
            // object rather than on this component.
            isCanRepeatRequestRankingData = true;
            ViewManager.Inst.StartCoroutine(RequestRankingDataAgain());
        }

        /// <summary>
        /// 结束重复请求排行榜数据
        /// </summary>
        public void StopRepeatRequestRankingData()
        {
            // Closes the gate; responses that arrive afterwards are dropped by the handler's
            // check.
            isCanRepeatRequestRankingData = false;
            ViewManager.Inst.StopCoroutine(RequestRankingDataAgain());
        }

        #endregion

        #region 重新请求排行榜数据 | 协程 | RequestRankingDataAgain | 其他地方需要更新排行榜数据时触发
        /// <summary>
        /// 重新请求排行榜数据
        /// </summary>
        /// <returns></returns>
        public IEnumerator RequestRankingDataAgain()
        {
            // One round: exit if stopped, wait the configured number of seconds, send one ranking
            // request. A successful response is applied and ends the round; only the error code
            // below starts another round, and other errors are ignored.
            if (!isCanRepeatRequestRankingData)
            {
                yield break;
            }
            long waitInterval = ParameterData.Find(ParameterEnum.TERRITORYWAR_REQUEST_TIME);

            yield return new WaitForSeconds(waitInterval);


            // The gate is checked again here because a stop may come while the request is in
            // flight.
            System.Action<Packet.LeagueBattleGetRankingPacketRes> response = (packetRes) =>
            {
                if (!isCanRepeatRequestRankingData)
                {
                    return;
                }

                if (packetRes == null)
                {
                    return;
                }
                if (packetRes.errorCode == 0)
                {
                    SetRankData(packetRes);
                }
                else if (packetRes.errorCode == -421302)
                {
                    // This error code starts a fresh round, which waits the interval again before
                    // asking.
                    ViewManager.Inst.StopCoroutine(RequestRankingDataAgain());
                    ViewManager.Inst.StartCoroutine(RequestRankingDataAgain());

                    return;
                }
            };

            Packet.LeagueBattleGetRankingPacket send = new Packet.LeagueBattleGetRankingPacket();
            BaseApp.SendPackOnece<Packet.LeagueBattleGetRankingPacketRes>(send, response, true);

        }
        #endregion

        /// <summary>
        /// Delegates to the gift model that SetRankData fills.
        /// </summary>
        public string GetGiftString(int leaderId)
        {
            return this.giftModel.GetGiftString(leaderId);
        }

        public enum GridAction
        {
            Atk,
            Def,
            GiveUp,
            AtkReady,
            Occupied,
            PVPAtkReady,
        }

        /// <summary>
        /// Only reacts to the test login: it creates an empty grid model and tells the views the
        /// map data is ready, the setup Start does outside test mode.
        /// </summary>
        public override void OnNotification(object sender, EventArgs e)
        {
            if (sender.GetType() == typeof(TestLogin))
            {
                this.gridMapModel = new GridMapModel();
                notify(MVEventArgs.GetInstance(MVEventArgs.Action.MapDataLoadOk));
            }
        }


    }

}
