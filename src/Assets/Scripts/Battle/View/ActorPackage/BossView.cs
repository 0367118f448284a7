/*
 * Changes the monster view for bosses: no per-monster HP UI is created, and death only plays the
 * boss death sound and ends at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller.ActorPackage;
using System.Collections.Generic;
using Assets.Scripts.Battle.View.Effect;

namespace Assets.Scripts.Battle.View.ActorPackage
{
    public class BossView : MonsterView
    {
        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Left empty so the boss gets no HP UI from this view.
        /// </summary>
        public override void CreateHpUI(MonsterData data)
        {

        }

		public override IEnumerator ShowDead(MonsterModel mm)
		{
            // Ends right after the sound, so callers waiting on this coroutine continue in the
            // same frame.
            TeldatiaModuleManager.audioMoule.PlaySE("se_battle_boss_die");
            yield break;
		}
    }
}
