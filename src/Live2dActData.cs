/// <summary>
/// One act line in a group: an expression number, dialog text and a sound.
/// </summary>
public class Live2dActData
{
    public int id;
    public int group;
    public int expression;
    public string dialog;
    public string sound;
}
