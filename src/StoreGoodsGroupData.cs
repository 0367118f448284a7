/// <summary>
/// Links a StoreData, held in storeGoodsGroupId, to an array of StoreGoodsData, plus integer
/// condition fields with top and bottom level bounds.
/// </summary>
public class StoreGoodsGroupData
{
	public int id;

	public StoreData storeGoodsGroupId;

	public StoreGoodsData[] storeGoodsDataId;

	public int conditionType;

	public int conditionValue;

	public int conditionLevelTop;

	public int conditionLevelButton;

	public int StoreGoodsGroupData_status;
}
