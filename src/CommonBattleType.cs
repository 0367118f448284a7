/// <summary>
/// [史萊姆BattleScene] Battle common struct
/// </summary>
public enum CommonBattleType
{
    /// <summary>
    /// Values are explicit, so reordering lines keeps each number; new kinds need unused numbers.
    /// </summary>
    Battle = 0,					//一般戰鬥
    ArenaBattle = 1,			//競技場
    TrialTowerBattle = 2,		//試煉塔戰鬥
    InfiniteBattle = 3,			//無限突襲戰鬥
    Cobattle = 4,				//共鬥貼身圖
    BattleTutorial = 5,			//新手教學戰鬥
    AngelEyeBossBattle = 6,		//天使之眼Boss戰
    LeaguePVEBattle = 7,		//同盟PVE
    LeaguePVPBattle = 8,		//同盟PVP
    BattleAdvanced = 9			//副本戰鬥
};
