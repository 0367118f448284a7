/// <summary>
/// Maps an integer key and enumName to a string value.
/// </summary>
public class TerritoryBattleEventContextData
{
	public int key;

	public string enumName;

	public string value;
}
