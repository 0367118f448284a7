/// <summary>
/// Gives costPoint for a given type and talentClass, keyed by id.
/// </summary>
public class TalentClassUpCostData
{
	public long id;

	public int type;

	public int talentClass;

	public int costPoint;
}
