/// <summary>
/// One row keyed by id. pveMissionId and pvpMissionId are plain longs, not object references, and
/// mapData is a string.
/// </summary>
public class TerritoryWarData
{
	public long id;

	public int type;

	public string strongholdIcon;

	public string name;

	public long pveMissionId;

	public long pvpMissionId;

	public int teamNumbers;

	public int resoure;

	public int wpCostAttack;

	public int wpCostDefence;

	public int wpCostWithdraw;

	public string mapData;
}
