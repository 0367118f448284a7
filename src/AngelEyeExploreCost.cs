/// <summary>
/// Record type for an exploration cost row, looked up by id.
/// </summary>
public class AngelEyeExploreCost
{
    public long   id;

    /// <summary>
    /// 消耗量 
    /// </summary>
    public int cost;
}
