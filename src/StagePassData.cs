/// <summary>
/// Pairs an id with start and end MissionData references, held as objects.
/// </summary>
public class StagePassData
{
	public long id;

	public MissionData startMissionList;

	public MissionData endMissionList;
}
