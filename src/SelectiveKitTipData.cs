/// <summary>
/// Tip text content for one kit type, keyed by id.
/// </summary>
public class SelectiveKitTipData
{
    public long id;

    public int kitType;

    public string content;
}
