/// <summary>
/// For a vipLevel, holds up to five ItemData entries, item_1 to item_5. Each has an itemAmount and
/// hightLight field of the same suffix. The row also holds originPrice and sellPrice integers.
/// </summary>
public class VipRewardData
{
	public int vipLevel;

	public string name;

	public ItemData item_1;

	public int itemAmount_1;

	public int hightLight_1;

	public ItemData item_2;

	public int itemAmount_2;

	public int hightLight_2;

	public ItemData item_3;

	public int itemAmount_3;

	public int hightLight_3;

	public ItemData item_4;

	public int itemAmount_4;

	public int hightLight_4;

	public ItemData item_5;

	public int itemAmount_5;

	public int hightLight_5;

	public int originPrice;

	public int sellPrice;
}
