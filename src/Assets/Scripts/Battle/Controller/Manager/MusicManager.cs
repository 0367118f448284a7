/*
 * Loads the battle's background music once on Awake, using the scene's own track when the battle
 * data gives "-1", and plays it or sound effects through the shared audio module. The static
 * instance is set on Awake and cleared on destroy.
 */
using Assets.Scripts.Battle.Model;
using UnityEngine;

namespace Assets.Scripts.Battle.Controller.Manager
{
    //音效投遞工具，將所有音效在同一的介面播出
    public class MusicManager : BaseComponet
    {
        public static MusicManager instance;

        protected AudioClip battleBGM;

        private void Awake()
        {
            instance = this;
            LoadBattleBgmRoutine();
        }

        public void OnDestroy()
        {
            instance = null;
        }

        public void PlaySound(string sound)
        {
            // A sound id of "-1" means no sound, so nothing is played.
            if(sound == "-1") return;
            TeldatiaModuleManager.audioMoule.PlaySE(sound);
        }

        public void LoadBattleBgmRoutine()
        {
            var assetModule = TeldatiaModuleManager.assetModule;
            var bgm = BattleModel.instance.GetBattleData().battleBGM;
            if (bgm == "-1")
            {
                bgm = SceneRoot.Inst.sceneBGM;
            }
            // The clip is read synchronously, so the asset must already be loaded when this
            // component wakes.
            battleBGM = assetModule[bgm] as AudioClip;
        }

        public void PlayBattleBgm()
        {
            if (battleBGM == null) return;
            TeldatiaModuleManager.audioMoule.PlayBGM(battleBGM);
        }
    }
}
