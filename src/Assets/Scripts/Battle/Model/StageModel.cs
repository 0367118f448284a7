/*
 * Drives the progression of a stage's rounds and its doors. The constructor turns each round id in
 * BattleData.roundGroup into a RoundMonsterData. roundIndex picks the current group, nextRound
 * follows the next link within that group, and nextRoundGroup moves on to the following group.
 * InitPassRound sets a pass condition from the current round's triggerEvent, and IsPassRound
 * checks it on each call against a timer or the number of enemies in the stage. Doors are gathered
 * from child Door components sorted by their index and are driven through Animator states.
 */
using System.Collections.Generic;
using Assets.Scripts.Battle.Controller.ActorPackage;
using UnityEngine;
using System.Linq;

namespace Assets.Scripts.Battle.Model
{
    public class StageModel
    {
        /// <summary>
        /// Cached by GetCurrentRoundData; nextRoundGroup clears it so that the next group's first
        /// round gets loaded.
        /// </summary>
        private RoundData               currentRoundData;
        /// <summary>
        /// The round left behind by the last nextRound call.
        /// </summary>
        private RoundData oldRoundData;
        public  List<RoundMonsterData> roundGroup;
        public  int                     roundIndex;
        public  GameObject[]            doors;
        /// <summary>
        /// Advanced together with roundIndex.
        /// </summary>
        public  int                     crossTriggerIndex;

        public StageModel(BattleData battleData)
        {
            roundGroup       = GetRoundDataArray(battleData);
        }

        public List<RoundMonsterData> GetRoundDataArray(BattleData battleData)
        {
            DataModule module = TeldatiaModuleManager.dataModule;
            List<RoundMonsterData> rounds = new List<RoundMonsterData>();
            foreach (var item in battleData.roundGroup)
            {
                // Each entry is a round id string, and int.Parse throws on non-numeric text. An
                // unknown id passes null, which yields a group with no monsters.
                var                    roundItem    = int.Parse(item);
                var firstRound = module.LoadSourceData<RoundData>().FirstOrDefault(x => x.id == roundItem);
                rounds.Add(new RoundMonsterData(firstRound));
            }
            return rounds;
        }

        public RoundData GetCurrentRoundData()
        {
            if (currentRoundData == null)
            {
                // Loads the first round of the current group on the first call after a group
                // change.
                currentRoundData = roundGroup[roundIndex].roundData;
            }
            return currentRoundData;
        }

        /// <summary>
        /// 取得上一回合
        /// </summary>
        public RoundData GetOldRoundData()
        {
            return oldRoundData;
        }

        public void nextRoundGroup()
        {
            roundIndex++;
            crossTriggerIndex++;
            currentRoundData = null;
        }

        /// <summary>
        /// After a group change, call GetCurrentRoundData before this method, since it reads
        /// currentRoundData directly. Call it only while the current round has a next round,
        /// because the log line reads the new round's id.
        /// </summary>
        public RoundData nextRound()
        {
            oldRoundData = currentRoundData;
            currentRoundData = currentRoundData.next;
            TeldatiaDebug.Log("回合編號"+currentRoundData.id);
            return currentRoundData;
        }

        public RoundData GetRoundData(int roundId)
        {
            DataModule module = TeldatiaModuleManager.dataModule;
            return module.LoadSourceData<RoundData>().FirstOrDefault(x => x.id == roundId);
        }

        /// <summary>
        /// 最後批怪
        /// </summary>
        public bool IsFinalRoundGroup()
        {
            // True on the last group, whichever round within it is current.
            return roundIndex == roundGroup.Count-1;
        }

        public bool isFinalRound()
        {
            // Final only in the last group, with a cached current round that has no next round.
            if (roundIndex == roundGroup.Count - 1 && 
                currentRoundData != null && currentRoundData.next == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Entries of -1 are skipped; all other entries are 1-based door numbers.
        /// </summary>
        public void DoorControl(int[] list,string animStateName)
        {
            foreach (int doorIndex in list)
            {
                if (doorIndex == -1)
                    continue;             
                SendEventToDoor(doorIndex, animStateName);
            }
        }

        public virtual void SendEventToDoor(int index, string animationStateName)
        {
            // Door numbers are 1-based, so 1 plays doors[0]; numbers beyond the array are ignored.
            if (doors == null || doors.Length <= 0 || index - 1 >= doors.Length)
                return;
            doors[index - 1].GetComponent<Animator>().Play(animationStateName);
        }

        public void initDoor(Transform transform)
        {
            // Doors are ordered by Door.index, so door number n is the door with the n-th lowest
            // index.
            var sortedDoors = transform.GetComponentsInChildren<Door>().OrderBy(x => x.index);
            doors = sortedDoors.Select(x => x.gameObject).ToArray();
            CheckDoor();
        }

        private void CheckDoor()
        {
        }

        /// <summary>
        /// Pass-condition state set by InitPassRound. waitSecond and tempSecond serve the timed
        /// event; amount is the enemy count at or below which the round passes, and -1 means no
        /// count check.
        /// </summary>
        private float waitSecond;
        private float tempSecond;
        private int   amount;

        public void InitPassRound()
        {
            RoundData data = GetCurrentRoundData();
            // Event 0 waits a random time between delayTime[0] and delayTime[1]. Event 1 waits
            // until no enemies remain, events 2 and 3 until about half or a third of repeat
            // remain, and event 4 until one remains; for example, repeat 6 gives 3 for event 2 and
            // 2 for event 3. Any other value leaves the previous state in place.
            if (data.triggerEvent == 0)
            { 
                waitSecond = Random.Range(data.delayTime[0], data.delayTime[1]);
                tempSecond = 0f;
                amount = -1;
            }
            else if (data.triggerEvent == 1)
            {
                amount = 0;
            }
            else if (data.triggerEvent == 2)
            {
                //最少數為0
                amount = Mathf.RoundToInt(data.repeat * 0.5f);
            }
            else if (data.triggerEvent == 3)
            {
                amount = Mathf.RoundToInt(data.repeat * 0.33f);
            }
            else if (data.triggerEvent == 4)
            {
                amount = 1;
            }
        }

        public bool IsPassRound()
        {
            RoundData data = GetCurrentRoundData();
            if (data.triggerEvent == 0)
            {
                // The timer is not reset here; InitPassRound resets it for each timed round.
                tempSecond += Time.deltaTime;
                if (tempSecond > waitSecond)
                {
                    return true;
                }
            }
            else if (amount > -1)
            {
                IEnumerable<Actor> actorList = GetMonsterList();
                if (actorList != null && actorList.Count() <= amount)
                {
                    return true;
                }
            }
            return false;
        }

        public IEnumerable<Actor> GetMonsterList()
        {
            // Returns null when no ActorManager instance exists yet.
            if (ActorManager.instance == null)
            {
                return null;
            }
            return ActorManager.instance.GetInStageEnemyList(1);
        }
    }
}
