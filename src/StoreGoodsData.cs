/// <summary>
/// One goods row in a groupId. useMoney and itemId are ItemData references, while sellPrice,
/// amount, weights and subGroupChance are plain integers.
/// </summary>
public class StoreGoodsData
{
	public long groupId;

	public string title;

	public string content;

	public int subGroupId;

	public int subGroupChance;

	public int type;

	public int limitStatus;

	public int buyCount;

	public ItemData useMoney;

	public int sellPrice;

	public int specialOffer;

	public ItemData itemId;

	public int amount;

	public int weights;

	public int StoreGoodsData_status;
}
