/// <summary>
/// Holds one tutorial message string for each integer id.
/// </summary>
public class LevelUpEffectData
{
    public int id;
    public string tutorialMessage;
}
