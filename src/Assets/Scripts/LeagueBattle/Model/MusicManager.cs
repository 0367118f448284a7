/*
 * Lets league battle code play its music and sounds through static calls. Awake stores the
 * component as the shared instance, and the static sound methods read their asset ids from it.
 * Those methods do nothing while no instance exists, and sound reaches the game's audio module
 * only when that module is present.
 */
using UnityEngine;

namespace Assets.Scripts.LeagueBattle.Model
{
    /// <summary>
    /// Music and sound effects of the league battle map, on the controller's object. The asset
    /// ids are set on the component; an empty id plays nothing.
    /// </summary>
    public class MusicManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; the last component to wake is the one used.
        /// </summary>
        public static MusicManager instance;

        public string bgmBack;
        public string bgmEnd;

        public string seStart;
        public string seEnd;
        public string seWin;
        public string seFail;
        public string seDraw;
        public string seFlag;
        public string seJoinOk;
        public string seOccupied;
        public string seBroke;
        public string seBarRun;
        public string seSelectGrid;

        void Awake()
        {
            instance = this;
        }

        void OnDestroy()
        {
            // Clears the field only when this is still the shared instance, so destroying an older
            // component does not drop a newer one.
            if (instance == this)
                instance = null;
        }

        /// <summary>
        /// The map's background music.
        /// </summary>
        public void PlayBack()
        {
            PlayBGM(bgmBack);
        }

        /// <summary>
        /// The music of the battle's end.
        /// </summary>
        public void PlayEnd()
        {
            PlayBGM(bgmEnd);
        }

        public void StopBGM()
        {
            // Stopping needs no asset id, so it is sent even when both music ids are empty.
            if (TeldatiaModuleManager.audioMoule != null)
                TeldatiaModuleManager.audioMoule.StopBGM();
        }

        private static void PlayBGM(string assetId)
        {
            // Both checks run before the audio module is reached, so nothing is loaded for an
            // unset id.
            if (!string.IsNullOrEmpty(assetId) && TeldatiaModuleManager.audioMoule != null)
                TeldatiaModuleManager.audioMoule.PlayBGM(assetId);
        }

        private static void PlaySE(string assetId)
        {
            if (!string.IsNullOrEmpty(assetId) && TeldatiaModuleManager.audioMoule != null)
                TeldatiaModuleManager.audioMoule.PlaySE(assetId);
        }

        /// <summary>
        /// Each static call quietly does nothing before Awake or after the component is destroyed.
        /// </summary>
        public static void PlaySE_Start() { if (instance != null) PlaySE(instance.seStart); }
        public static void PlaySE_End() { if (instance != null) PlaySE(instance.seEnd); }
        public static void PlaySE_Win() { if (instance != null) PlaySE(instance.seWin); }
        public static void PlaySE_Fail() { if (instance != null) PlaySE(instance.seFail); }
        public static void PlaySE_Draw() { if (instance != null) PlaySE(instance.seDraw); }
        public static void PlaySE_Flag() { if (instance != null) PlaySE(instance.seFlag); }
        public static void PlaySE_JoinOk() { if (instance != null) PlaySE(instance.seJoinOk); }
        public static void PlaySE_Occupied() { if (instance != null) PlaySE(instance.seOccupied); }
        public static void PlaySE_Broke() { if (instance != null) PlaySE(instance.seBroke); }
        public static void PlaySE_BarRun() { if (instance != null) PlaySE(instance.seBarRun); }
        public static void PlaySelectGrid() { if (instance != null) PlaySE(instance.seSelectGrid); }
    }
}
