/// <summary>
/// Holds the refreshPrice and specialOffer integers for each id.
/// </summary>
public class StoreRefreshCostData
{
	public long id;

	public int refreshPrice;

	public int specialOffer;
}
