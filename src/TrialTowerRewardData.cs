/// <summary>
/// Maps a floorId to an integer rewardType.
/// </summary>
public class TrialTowerRewardData
{
	public int floorId;

	public int rewardType;
}
