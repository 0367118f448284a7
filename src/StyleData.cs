/// <summary>
/// Holds an id, a Name, and the atlas and sprite names for its icon.
/// </summary>
public class StyleData
{
	public int id;

	public string Name;

	public string iconAtlas;

	public string iconSprite;
}
