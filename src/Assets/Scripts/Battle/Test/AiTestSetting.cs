/*
 * Boots the modules an AI test scene needs. Awake sets the area and language config, starts the
 * thread helper and the module manager, creates the data module and the asset module, whose
 * initialization runs as a coroutine, and adds the sound manager. Start then waits frame by frame
 * for the asset table, adds and initializes the audio module, and sets the battle type to
 * Cobattle.
 */
using System.Collections;
using Assets.Scripts.Battle.Model;
using UnityEngine;

namespace Assets.Scripts.Battle.Test
{
    public class AiTestSetting : MonoBehaviour
    {
        private void Awake()
        {
           
            Config.areaCode = "tw";
            Config.i18n = Config.I18n.zhtw;
            TeldatiaThread.Initialize();

            /// TeldatiaModuleManager 的初始化
            TeldatiaModuleManager.Initialize();

            /// DataModule 建立並讀取 BigDataConfig
            TeldatiaModule dataModule = TeldatiaModuleManager.AddModule(typeof(DataModule));
            ((DataModule) dataModule).Initialize2(false);

            /// AssetModule 建立並開始更新 AssetTable。
            TeldatiaModule assetModule = TeldatiaModuleManager.AddModule(typeof(AssetModule));
            // Asset initialization runs as a coroutine, so the asset table is not ready when Awake
            // returns; Start polls until it is.
            StartCoroutine(assetModule.Initialize());

            gameObject.AddComponent<SoundManager>();
            SoundManager.CreateInstance();
        }
        // Use this for initialization
        IEnumerator Start ()
        {
            // Unity runs an IEnumerator Start as a coroutine, so this loop yields one frame at a
            // time instead of blocking.
            while (TeldatiaModuleManager.assetModule.AssetTable == null)
            {
                yield return null;
            }

            /// AudioModule 建立並初始化。
            TeldatiaModule audioModule = TeldatiaModuleManager.AddModule(typeof(AudioModule));
            StartCoroutine(audioModule.Initialize());
            BattleModel.instance.battleType = CommonBattleType.Cobattle;
        }
    }
}
