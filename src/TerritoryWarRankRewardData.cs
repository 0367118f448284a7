/// <summary>
/// Pairs an ItemData reference with its amount, tagged with an id and group.
/// </summary>
public class TerritoryWarRankRewardData
{
	public int id;

	public int group;

	public ItemData item;

	public int amount;
}
