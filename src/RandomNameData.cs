/// <summary>
/// One surname and name pair, keyed by a long id.
/// </summary>
public class RandomNameData
{
    public long id;

    public string surname;

    public string name;
}
