/// <summary>
/// 战斗关卡表资料
/// 20140501 拆开通关任务资料（ThreeStarMission），战役相关通关任务资料，改用ID比照
/// 退出战斗改为点击怪物后执行使命
/// </summary>
public class BattleData
{
    /// <summary>
    /// Table id of the battle stage. The clear-mission data for this stage is matched by this id
    /// rather than stored on this record.
    /// </summary>
    public long id;

    /// <summary>
    /// BOSS推荐战力适性类型 20131223
    /// </summary>
    public string[] recommendTypeIcon;

    /// <summary>
    /// 关卡推荐职业 20131223
    /// </summary>
    public MonsterData bossInfo;

    /// <summary>
    /// Reward text shown for the stage, kept as a single string from the table.
    /// </summary>
    public string rewardInfo;

    /// <summary>
    /// 怪物信息 20150107
    /// </summary>
    public string[] monsterInfo;

    /// <summary>
    /// BOSS推荐职业 20150107
    /// </summary>
    public string[] recommendChar;

    /// <summary>
    /// 推荐战力
    /// </summary>
    public int damageRate;

    /// <summary>
    /// 推荐军阶 20131223
    /// </summary>
    public int rank;

    /// <summary>
    /// 推荐等级 20131223
    /// </summary>
    public int level;

    /// <summary>
    /// 物品掉落ID
    /// </summary>
    public DropData drop;

    /// <summary>
    /// 花费 AP/LP 的物品
    /// </summary>
    public ItemData costItem;

    /// <summary>
    /// 花费数量 20131223
    /// </summary>
    public int costItemAmount;

    /// <summary>
    /// 玩家战斗胜利后给予的伙伴经验
    /// </summary>
    public int partnerExp;

    /// <summary>
    /// 战斗完成给予的银币数量 20131223
    /// </summary>
    public int dropSliverCoin;

    /// <summary>
    /// 玩家打到三星的获得
    /// </summary>
    public ItemData fullStarBonus;

    /// <summary>
    /// 奖励数量 20131223
    /// </summary>
    public int fullStarBonusAmount;

    /// <summary>
    /// 条件1类型 20131223
    /// </summary>
    public ThreeStarRuleData firstStarCondition;

    /// <summary>
    /// 条件2类型 20131223
    /// </summary>
    public ThreeStarRuleData secondStarCondition;

    /// <summary>
    /// 条件3 20131223
    /// </summary>
    public ThreeStarRuleData thirdStarCondition;

    /// <summary>
    /// 群组 20150904
    /// 至少1波，最多9波
    /// </summary>
    public string[] roundGroup;

    /// <summary>
    /// 补给没有掉落几率 20150904
    /// </summary>
    public int noDropPrSupply;

    /// <summary>
    /// HP回复 20150904
    /// </summary>
    public int hpRecoverPr;

    /// <summary>
    /// MP回复 20150904
    /// </summary>
    public int spRecoverPr;

    /// <summary>
    /// 物理、魔法攻击力上升 20150904
    /// </summary>
    public int atkUpPr;

    /// <summary>
    /// 物理、魔法防御力上升 20150904
    /// </summary>
    public int defUpPr;

    /// <summary>
    /// 特殊1 20150904
    /// </summary>
    public int specialPr1;

    /// <summary>
    /// 特殊2 20150904
    /// </summary>
    public int specialPr2;

    /// <summary>
    /// 特殊3 20150904
    /// </summary>
    public int specialPr3;

    /// <summary>
    /// HP回复_ITEM 20150904
    /// </summary>
    public ItemData hpRecoverId;

    /// <summary>
    /// SP回复_ITEM 20150904
    /// </summary>
    public ItemData spRecoverId;

    /// <summary>
    /// 攻击上升_ITEM 20150904
    /// </summary>
    public ItemData atkUpId;

    /// <summary>
    /// 防御上升_ITEM 20150904
    /// </summary>
    public ItemData defUpId;

    /// <summary>
    /// 特殊1_ITEM 20150904
    /// </summary>
    public ItemData specialId1;

    /// <summary>
    /// 特殊2_ITEM 20150904
    /// </summary>
    public ItemData specialId2;

    /// <summary>
    /// 特殊3_ITEM 20150904
    /// </summary>
    public ItemData specialId3;

	/// <summary>
	/// 战斗背景音乐id 20150908
	/// </summary>
    public string battleBGM;

	/// <summary>
	/// BOSS战背景音乐 20150908
	/// </summary>
    public string bossBGM;
}
