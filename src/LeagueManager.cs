using System;

/// <summary>
/// 聯盟管理
/// </summary>
public class LeagueManager
{
    /// <summary>
    /// 檢查聯盟字串的規則
    /// </summary>
    /// <param name="nickname"></param>
    /// <param name="strLength"></param>
    /// <returns></returns>
    public static int CheckLeagueTextRule(string nickname, long strLength)
    {
        //如果是空的  不做任何動作
        if (nickname == string.Empty)
        {
            // An empty string passes as valid, so clearing a text is allowed.
            return 1;
        }

        //有無空格
        if (nickname.Contains(" ") || nickname.Contains("\u3000"))
        {
            // Rejects both the ASCII space and the full-width ideographic space U+3000.
            return -220201;
        }
        //文字長度是否過長
        if (nickname.Length > strLength)
        {
            // Length is counted in UTF-16 chars, so a character outside the BMP counts as two.
            return -220202;
        }

        return 1;
    }
}
