/// <summary>
/// One store row with an id, name and integer flags. startDate and endDate are strings, not parsed
/// dates, and storeGoodsGroup is a plain long.
/// </summary>
public class StoreData
{
	public long id;

	public string name;

	public int type;

	public int refreshState;

	public int openSystem;

	public string startDate;

	public string endDate;

	public long mainMoney;

	public long storeGoodsGroup;

	public int property;

	public int storeData_status;

	public int chance;
}
