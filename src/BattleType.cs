
/// <summary>
/// None is 0, so an unset result reads as None.
/// </summary>
public enum BattleResult
{
    None,
    Win,
    Lose,
    Quit,
}

//戰鬥類型
public enum BattleType 
{
    None,
    Challenge, // 挑戰戰役
    ECoin, //  金幣、經驗副本
};
