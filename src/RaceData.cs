/// <summary>
/// A race's id and display name, with icon atlas and sprite names.
/// </summary>
public class RaceData
{
    public int id;

    public string raceName;

    public string iconAtlas;

    public string iconSprite;
}
