/*
 * Expands a chain of rounds into the monster groups it will spawn, then preloads the monsters
 * those groups need. The constructor walks the next links and, for each repeat of a round, picks
 * one of that round's groups at random. CreateMonster compares how often each group id was picked
 * with how many of its monster the actor manager already holds, and loads the difference one
 * monster at a time.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

namespace Assets.Scripts.Battle.Model
{
    public class RoundMonsterData
    {
        public RoundData              roundData;
        private List<MonsterGroupData> list;
        public RoundMonsterData(RoundData roundData)
        {
            this.roundData = roundData;
            list           = new List<MonsterGroupData>();
            // A round with repeat 2 adds two random picks, which can be the same group twice.
            for (; roundData != null; roundData = roundData.next)
            {
                for (int i = 0; i < roundData.repeat; i++)
                {
                    MonsterGroupData[] roundMonster = roundData.monsterGroup;
                    // Random.Range with int bounds excludes the upper bound, so the index covers
                    // the whole array.
                    MonsterGroupData monsterGroup = roundMonster[Random.Range(0, roundMonster.Length)];
                    list.Add(monsterGroup);
                }
            }
        }

        public int GetMonsterCount(long id)
        {
            return list.Count(x => x.id == id);
        }

        public IEnumerator CreateMonster(ActorManager manager, Transform root)
        {
            // One entry per group id. The needed count is taken per group id, while the loaded
            // count is taken per monster id.
            IEnumerable<MonsterGroupData> sortList = list.Distinct(x => x.id);
            
            foreach (MonsterGroupData item in sortList)
            {
                int needCount  = GetMonsterCount(item.id);
                int count      = manager.GetMonsterCount(item.monster.id);
                // For example, a group picked 3 times with 1 monster already loaded loads 2 more,
                // and each load is awaited before the next starts.
                for (int i = count; i < needCount; i++)
                {
                    yield return
                        manager.StartCoroutine(manager.LoadMonster(item.monster, root,item.lootAmount));
                }
            }
        }
    }
}
