/// <summary>
/// One treasure row. It holds display names, an exclusivePartner PartnerData and an array of
/// TreasureBuffGroupData. It also holds a sliceItem with its composite and temper amounts, temper
/// cost and limit, and an ItemData in itemId.
/// </summary>
public class TreasureData
{
	public long id;

	public string name;

	public string atlasName;

	public string spriteName;

	public string assetId;

	public PartnerData exclusivePartner;

	public TreasureBuffGroupData[] exclusiveBuffGroup;

	public ItemData sliceItem;

	public int compositeSliceItemAmount;

	public int temperSliceItemAmount;

	public int temperDiamondCost;

	public int temperLevelLimt;

	public ItemData itemId;
}
