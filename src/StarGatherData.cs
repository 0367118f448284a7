/// <summary>
/// For a group and starCount, holds up to five ItemData references, each paired with the amount
/// field of the same number.
/// </summary>
public class StarGatherData
{
	public long group;

	public int starCount;

	public ItemData item1;

	public int amount1;

	public ItemData item2;

	public int amount2;

	public ItemData item3;

	public int amount3;

	public ItemData item4;

	public int amount4;

	public ItemData item5;

	public int amount5;
}
