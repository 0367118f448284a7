using Assets.Scripts.Battle.Controller.ActorPackage;

namespace Assets.Scripts.Battle.Model
{
    /// <summary>
    /// Sound asset names are passed as keys. The constant name does not always match its value;
    /// bgm_battle_boss maps to "bgm_battle_03".
    /// </summary>
    public class BattleAudio
    {
        /// <summary>
        /// 戰鬥BGM
        /// </summary>
        public const string bgm_battle_01 = "bgm_battle_01";
        /// <summary>
        /// 戰鬥贏BGM
        /// </summary>
        public const string bgm_battle_win = "bgm_battle_win";
        /// <summary>
        /// 戰鬥王BGM
        /// </summary>
        public const string bgm_battle_boss = "bgm_battle_03";
        /// <summary>
        /// 戰鬥王出現特效音效秀
        /// </summary>
        public const string se_battle_boss_born = "se_battle_boss_born";
        /// <summary>
        /// 戰鬥王死亡音效
        /// </summary>
        public const string se_battle_boss_die = "se_battle_boss_die";
        /// <summary>
        /// 戰鬥王失敗音效
        /// </summary>
        public const string se_battle_fail = "se_battle_fail";
        /// <summary>
        /// 最終戰音效
        /// </summary>
        public const string se_battle_final = "se_battle_final";
        /// <summary>
        /// 寶箱音效1
        /// </summary>
        public const string se_battle_item_01 = "se_battle_item_01";
        /// <summary>
        /// 寶箱音效2
        /// </summary>
        public const string se_battle_item_02 = "se_battle_item_02";
        /// <summary>
        /// 戰鬥開始音效
        /// </summary>
        public const string se_battle_start = "se_battle_start";
        /// <summary>
        /// 戰鬥標題音效
        /// </summary>
        public const string se_battle_title = "se_battle_title";
        /// <summary>
        /// 角色替換音效
        /// </summary>
        public const string se_char_change = "se_char_change";
        /// <summary>
        /// 角色沉默時音效
        /// </summary>
        public const string se_char_dragskill_02 = "se_char_dragskill_02";
        /// <summary>
        /// 傳送帶音效
        /// </summary>
        public const string se_effect_004 = "se_effect_004";
        /// <summary>
        /// 燃燒地板音效
        /// </summary>
        public const string se_MonsterEffect_009 = "se_MonsterEffect_009";
        /// <summary>
        /// 勝利
        /// </summary>
        public const string bgm_battle_clear = "bgm_battle_clear";
        /// <summary>
        /// 額外的連擊音效
        /// </summary>
        public const string se_CharEffect_001 = "se_CharEffect_001";
        /// <summary>
        /// Further combo sound keys follow se_CharEffect_001. The numbering has gaps, so indices
        /// cannot be computed from a counter.
        /// </summary>
        public const string se_CharEffect_002 = "se_CharEffect_002";
        public const string se_CharEffect_004 = "se_CharEffect_004";
        public const string se_CharEffect_005 = "se_CharEffect_005";
        public const string se_CharEffect_006 = "se_CharEffect_006";
        public const string se_CharEffect_008 = "se_CharEffect_008";
        public const string se_CharEffect_009 = "se_CharEffect_009";

        //勝利語音
        public const string vic_001_24 = "vic_001_24";
        /// <summary>
        /// Victory voice keys, named as the assets are.
        /// </summary>
        public const string vic_015_24 = "vic_015_24";
        public const string vic_016_24 = "vic_016_24";
        //拿錢音效
        public const string se_get_money = "se_get_money";
        //掉落
        public const string se_drop_item = "se_drop_item";
        //MP滿了
        public const string se_soul_full = "se_soul_full";
        //MP爆發
        public const string se_soul_blast = "se_soul_blast";
    }

    /// <summary>
    /// Battle中的特效
    /// </summary>
    public class BattleEffect
    {
        /// <summary>
        /// 移動結束
        /// </summary>
        public const string MovePoint = "Point_001";
        /// <summary>
        /// 怪物被打擊
        /// </summary>
        public const string MonsterBeaten = "MonsterBeaten_001";
        /// <summary>
        /// 角色被打
        /// </summary>
        public const string HeroBeaten = "CharBeaten_001";
        /// <summary>
        /// 死亡特效
        /// </summary>
        public const string MonsterDead = "Effect_Dead_005";
        /// <summary>
        /// 角色
        /// </summary>
        public const string MonsterBorn01 = "Effect_Born_006";
        /// <summary>
        /// 怪物出生特效
        /// </summary>
        public const string MonsterBorn02 = "Effect_Born_007";
        /// <summary>
        /// 進入Fever怪物出生特效
        /// </summary>
        public const string FeverBorn = "Effect_born_009";
    }
}
