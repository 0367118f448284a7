/// <summary>
/// Gives coinCost for a given type and rank, keyed by id.
/// </summary>
public class TalentRankUpCostData
{
	public long id;

	public int type;

	public int rank;

	public int coinCost;
}
