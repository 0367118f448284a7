/// <summary>
/// Covers rankStart to rankEnd for a rankType and holds an array of TerritoryWarRankRewardData in
/// itemGroup.
/// </summary>
public class TerritoryWarRankData
{
	public int id;

	public int rankType;

	public long rankStart;

	public long rankEnd;

	public TerritoryWarRankRewardData[] itemGroup;
}
