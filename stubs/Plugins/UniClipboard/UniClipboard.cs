// Stand-in for UniClipboard (the device clipboard). No device here: the text is kept in the process.
public class UniClipboard
{
	private static string text = string.Empty;

	public static string value
	{
		get { return text; }
		set { text = value ?? string.Empty; }
	}
}
