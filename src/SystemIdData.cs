/// <summary>
/// Maps key and enumName to a value, level and progress thresholds, and display strings.
/// </summary>
public class SystemIdData
{
	public int key;

	public string enumName;

	public int value;

	public int lvThreshold;

	public int progressThreshold;

	public string systemName;

	public string tutorialMessage;
}
