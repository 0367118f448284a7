using System.Xml.Serialization;

/// <summary>
/// Values follow declaration order; inserting a member shifts later numbers.
/// </summary>
public enum AchievementType
{
    everyday,			//每日成就
    lifelong,			//終生成就
    commander,			//指揮官成就
    vip,				//VIP階級成就
    monthCard,   	//月卡成就
    challenge,		//挑戰成就
    /// <summary>
    /// State of a taken reward (AchievementData.type), as the noon and night roll-call rewards are
    /// checked.
    /// </summary>
    HasGet = 2,
    
};
