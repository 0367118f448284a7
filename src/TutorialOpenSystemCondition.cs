/// <summary>
/// 開啟系統所需的進度與等級
/// </summary>
public class TutorialOpenSystemCondition
{
	/// <summary>
	/// A feature opens only when both values are met, the progress value and the player level.
	/// </summary>
	public int progress;
	public int level;
}
