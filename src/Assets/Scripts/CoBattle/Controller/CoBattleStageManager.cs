/*
 * Loads a cooperative stage by building the stage model and map and preloading the background
 * music. It then creates the battle managers, with CoBattleActorManager in place of the base actor
 * manager. The music value "-1" means use the scene's own track.
 */
using System.Collections;
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Controller.Manager;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.View.Effect.FlyPackage;
using UnityEngine;

namespace Assets.Scripts.CoBattle.Controller
{
	public class CoBattleStageManager  : StageManager
    {
        public override IEnumerator BattleLoading(BattleData battleData)
        {
            stageModel = new StageModel(battleData);
            yield return StartCoroutine(CreateMapRoutine(battleData));
            var bgm = Battle.Model.BattleModel.instance.GetBattleData().battleBGM;
            if (bgm == "-1")
            {
                bgm = SceneRoot.Inst.sceneBGM;
            }

            AssetWork work = TeldatiaModuleManager.assetModule.CreateWork();
            work.Add(bgm);

            yield return StartCoroutine(work.Wait());

            CreateGameObject<FlyItemManager>();
			CreateGameObject<BuffManager>();
            CreateGameObject<EffectManager>();
            // Creating the co-battle subclass here lets CoBattleActorManager.Instance return a
            // non-null value.
            CreateGameObject<CoBattleActorManager>();
            CreateGameObject<LootManager>();
            CreateGameObject<MusicManager>();
        }
    }
}
