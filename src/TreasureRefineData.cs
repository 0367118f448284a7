/// <summary>
/// Maps a rank to an integer value.
/// </summary>
public class TreasureRefineData
{
	public int rank;

	public int value;
}
