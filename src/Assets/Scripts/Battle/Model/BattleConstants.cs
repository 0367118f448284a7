/*
 * Shared battle constants for the combo cap, test ultimate ids, asset and camera names and
 * timings, plus BattleModel, the component that holds the current mission. BattleModel publishes
 * itself through a static instance in Awake and clears it in OnDestroy. SetData must run before
 * the data accessors, because GetBattleData and GetRoundDataArray read missionData.battle
 * directly. Round data is resolved by parsing the battle's roundGroup ids and looking each up in
 * the data module.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Battle.Model
{
    public class BattleConstants
    {
        /// <summary>
        /// Static but not const, so it can be changed at run time.
        /// </summary>
        public static int ComboMax = 999;

        /// <summary>
        /// All three test ids hold the same value.
        /// </summary>
        public const long ULT_ID_TEST1 = 2810000101;
        public const long ULT_ID_TEST2 = 2810000101;
        public const long ULT_ID_TEST3 = 2810000101;

        /// <summary>
        /// 英雄解放換指向的角色位置
        /// </summary>
        public static Vector3 FRIEBD_POSITION_FROM_HERO = new Vector3(-1.44f, 0, -1.2f);
        /// <summary>
        /// EffectRoot正規化的位置
        /// </summary>
        public const string EFFECTROOT = "EffectRoot";
        /// <summary>
        /// 戰鬥結束後回路選畫面要顯示的圖片
        /// </summary>
        public const int AFTER_BATTLE_BOSS = 1;
        /// <summary>
        /// 小寶箱
        /// </summary>
        public const string TREASURE_001 = "Treasure_001";
        /// <summary>
        /// 中寶箱
        /// </summary>
        public const string TREASURE_002 = "Treasure_002";
        /// <summary>
        /// 大寶箱
        /// </summary>
        public const string TREASURE_003 = "Treasure_003";

        //角色連招最大的延遲時間
        public const float ATTACKCOMBO_DELAY = 0.8f;
        /// <summary>
        /// 元氣星星 102810010
        /// </summary>
        public const string ANIMASTAR = "AnimaStar";
        /// <summary>
        /// 隨機機率
        /// </summary>
        public const int RANDOMCRI_VOICE = 100;

        /// <summary>
        /// 主角HP警示
        /// </summary>
        public const float HERO_HP_WARNING = 0.25f;

        /// <summary>
        /// 主角大招時BGM聲音
        /// </summary>
        public const float ULT_BGM_Volume = 0.5f;

        /// <summary>
        /// 自動打怪主角位移值
        /// </summary>
        public const string PVEAutoAttackMove = "PVEAutoAttackMove";

        /// <summary>
        /// 自動打怪主角位移值
        /// </summary>
        public const string PVPAutoAttackMove = "PVPAutoAttackMove";

        /// <summary>
        /// 英雄鎖頭
        /// </summary>
        public const string HeroLock = "Effect_Lock_001";

        /// <summary>
        /// 無法切換角色CD時間
        /// </summary>
        public const float changeHeroCDtime = 5f;

        /// <summary>
        /// HP SP 模組
        /// </summary>
        public const string BattleHeroHpSp = "BattleHeroHpSp";

        /// <summary>
        /// HP 模組
        /// </summary>
        public const string BattleMonsterHp = "BattleMonsterHp";

        /// <summary>
        /// 弓手拿來放箭的物件名稱
        /// </summary>
        public const string ArcherThrownArrow = "ArcherThrownArrow";
    }

    /// <summary>
    /// Names of camera assets, plus boss-kill timings in seconds.
    /// </summary>
    public class BattleCamera
    {
        public const string MapName = "MapName";
        /// <summary>
        /// 遊戲初始動畫
        /// </summary>
        public const string Game = "Game";
        /// <summary>
        /// 角色卡繞著指標轉
        /// </summary>
        public const string CharStartCamera = "CharStartCamera";
        /// <summary>
        /// 切換區域
        /// </summary>
        public const string CrossAreaAssetId = "CrossAreaCamera";
        /// <summary>
        /// 攻破大王靜止時間
        /// </summary>
        public const float BossDeadStopTimeLength = 1f;
        /// <summary>
        /// 攻破大王顯示時間
        /// </summary>
        public const float BossDeadShowLength = 5f;
        /// <summary>
        /// Refers to the asset named by the string, which differs from the field name.
        /// </summary>
        public const string UltCamera = "SpecialSkillCamera";
        public const string SpecialSkill_02 = "SpecialSkill_02";
        public const string MonsterDead_01 = "MonsterDead_01";
        public const string MonsterDead_02 = "MonsterDead_02";
        public const string MonsterDeadCamera01 = "MonsterDeadCamera01";
        public const string MonsterDeadCamera02 = "MonsterDeadCamera02";
        /// <summary>
        /// 遊戲初始動畫AssetId
        /// </summary>
        public const string CameraGameAnim = "Game";
    }

    /// <summary>
    /// BattleModel
    /// </summary>
    public class BattleModel : BaseComponet
    {
        /// <summary>
        /// Set by whichever BattleModel ran Awake last; OnDestroy of any instance sets it to null.
        /// </summary>
        public static BattleModel instance;

        /// <summary>
        /// Asset ids the battle loads by name.
        /// </summary>
        public enum BundleName
        {
            CameraManager,
            CharStartCamera,
            MonsterDeadCamera01,
        }

        public enum LayerName
        {
            CameraEffectOnly,
        }

        public enum MusicName
        {
            bgm_battle_03,
        }
        public float[] SizeMass;
        /// <summary>
        /// 角色擊飛位移
        /// </summary>
        public Vector2 repelMove;
        public Vector2 repelMoveBig;
        /// <summary>
        /// 角色百分比擊飛浮空
        /// </summary>
        public Vector2 repelFly;
        /// <summary>
        /// 角色百分比擊飛浮空(巨人怪)
        /// </summary>
        public Vector2 repelFlyBig;
        /// <summary>
        /// 擊退角色阻力
        /// </summary>
        public float repelDrag = 10;
        /// <summary>
        /// 擊飛角色阻力
        /// </summary>
        public float repelFlyDrag = 1;
        /// <summary>
        /// Null until SetData receives a MissionData or InfiniteStageData; GetDamageRate falls back
        /// to 1 then.
        /// </summary>
        public MissionData missionData;

        public CommonBattleType battleType;

        /// <summary>
        /// Awake runs before any Start, so other components reading instance in their Start see
        /// this model.
        /// </summary>
        void Awake()
        {
            instance = this;
        }

        public void OnDestroy()
        {
            instance = null;
        }

        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// Any other param type leaves missionData and battleType as they were.
        /// </summary>
        public void SetData(CommonBattleInfo info)
        {
            if (info.param is MissionData)
            {
                missionData = (MissionData)info.param;
                battleType = info.commonBattleType;
            }
            else if (info.param is InfiniteStageData)
            {
                InfiniteStageData isd = (InfiniteStageData)info.param;
                // An infinite stage supplies its embedded mission.
                missionData = isd.missionData;
                battleType = info.commonBattleType;
            }
        }

        private static BattleActionData[] BattleActionDatasList;

        public RoundData[] GetRoundDataArray()
        {
            DataModule dm = TeldatiaModuleManager.dataModule;

            // Builds a new list on every call and queries the table once per round id.
            List<RoundData> roundDataList = new List<RoundData>();

            string[] roundGruop = GetBattleData().roundGroup;
            for (int i = 0; i < roundGruop.Length; i++)
            {

                // Each roundGroup entry must be a decimal integer string; int.Parse throws
                // otherwise.
                int roundId = int.Parse(roundGruop[i]);

                // An id with no row adds null, so the result keeps roundGroup's length and order,
                // e.g. "101","102" gives two entries, null where a row is missing.
                RoundData roundData =
                    dm.LoadSourceData<RoundData>().FirstOrDefault(x => x.id == roundId);

                roundDataList.Add(roundData);
            }

            return roundDataList.ToArray();
        }

        private static BattleActionData[] MonsterBattleActionDatas;

        /// <summary>
        /// 血量乘數
        /// </summary>
        /// <returns></returns>
        public float GetDamageRate()
        {
            if (missionData == null) return 1;

            // damageRate is a percentage: 150 gives 1.5, 100 gives 1.
            return missionData.battle.damageRate / 100f;
        }
        /// <summary>
        /// 戰鬥資料
        /// </summary>
        /// <returns></returns>
        public BattleData GetBattleData()
        {
            // Throws NullReferenceException when no mission has been set.
            return missionData.battle;
        }
    }
}
