/// <summary>
/// 禁字资料
/// </summary>
public class BanWord
{
    /// <summary>
    /// 快速表单用流水号
    /// </summary>
    public int id;

    /// <summary>
    /// 禁字文字
    /// </summary>
    public string text;
}
