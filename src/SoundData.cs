/// <summary>
/// Maps an integer key and enumName to a soundFile string.
/// </summary>
public class SoundData
{
	public int key;

	public string enumName;

	public string soundFile;
}
