/// <summary>
/// A marquee text value keyed by an integer and by an enum name.
/// </summary>
public class MarqueeContextData
{
    public int key;
    public string enumName;
    public string value;
}
