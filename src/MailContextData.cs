/// <summary>
/// A text value keyed both by an integer and by an enum name.
/// </summary>
public class MailContextData
{
    public int key;
    public string enumName;
    public string value;
}
