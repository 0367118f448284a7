using System.Collections.Generic;
using Assets.Scripts.LeagueBattle.Model;

namespace Script.LeagueBattle.Model
{
    /// <summary>
    /// One grid of the territory map: its state from the server, its cool-down and fight end
    /// timers, this player's partners on it and its WP costs.
    /// </summary>
    public class GridItemModel
    {
        /// <summary>
        /// The grid states as LeagueBattleGridData.state numbers them.
        /// </summary>
        public enum State
        {
            StartPos = 0,
            EnemyStartPos = 1,
            Monster = 2,
            Enemy = 3,
            Self = 4,
            Free = 5,
            Fighting = 6,
        }

        public int gridIndex;
        public State gridState = State.Monster;
        public TerritoryWarData warData;
        public Packet.LeagueBattleGridData gridData;
        public TimeRange coolTime;
        public TimeRange fightEndTime;
        private GridMapModel map;

        public GridItemModel(GridMapModel map, int gridIndex, TerritoryWarData warData)
        {
            this.map = map;
            this.gridIndex = gridIndex;
            this.warData = warData;
        }

        /// <summary>
        /// Takes the server's data for this grid and hands back this player's partners that were
        /// on it before.
        /// </summary>
        public List<long> SetGridData(Packet.LeagueBattleGridData data)
        {
            List<long> oldPartnerIds = new List<long>();
            if (gridData != null)
                oldPartnerIds.AddRange(gridData.myPartnerIds);
            gridData = data;
            gridState = (State)data.state;
            if (gridState == State.Fighting)
                fightEndTime = new TimeRange(GameTimeModel.Now(), GameTimeModel.ConvertToLocalTime(data.fightingEndTime));
            else
                fightEndTime = null;
            return oldPartnerIds;
        }

        public List<GridItemModel> GetNeightbor()
        {
            return map.GetNeighbors(gridIndex);
        }

        /// <summary>
        /// An enemy or monster grid next to a grid of this league can be attacked.
        /// </summary>
        public bool IsCanAtk()
        {
            if (gridState != State.Enemy && gridState != State.Monster)
                return false;
            foreach (GridItemModel nei in GetNeightbor())
            {
                if (nei.gridState == State.Self || nei.gridState == State.StartPos)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A grid of this league can take defenders once its cool-down is over.
        /// </summary>
        public bool IsCanDef()
        {
            if (gridState != State.Self)
                return false;
            return coolTime == null || coolTime.IsArriver();
        }

        /// <summary>
        /// The mission fought against this grid's monsters: the grid's mission from the server,
        /// else the stronghold's PVE mission.
        /// </summary>
        public MissionData GetPveMissionData()
        {
            long missionId = gridData != null && gridData.missionId != 0 ? gridData.missionId : warData.pveMissionId;
            return TeldatiaModuleManager.dataModule.missionService.GetMissionData(missionId);
        }

        public int GetAtkCost()
        {
            return warData.wpCostAttack;
        }

        public int GetDefCost()
        {
            return warData.wpCostDefence;
        }

        public int GetGiveUpCost()
        {
            return warData.wpCostWithdraw;
        }

        public int GetMyPartnerCount()
        {
            if (gridData == null)
                return 0;
            return gridData.myPartnerIds.Count;
        }

        /// <summary>
        /// Compares the state before the last update with the current one: -1 when this league
        /// lost the grid, 1 when it took it, 0 otherwise.
        /// </summary>
        public int IsDefOk(int oldState)
        {
            State old = (State)oldState;
            if (old == gridState)
                return 0;
            if (old == State.Self && gridState == State.Enemy)
                return -1;
            if (old != State.Self && gridState == State.Self)
                return 1;
            return 0;
        }
    }
}
