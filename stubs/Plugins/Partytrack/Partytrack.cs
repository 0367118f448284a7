// Stand-in for the Partytrack install-tracking SDK. A plain stand-in: it tracks nothing and sends nothing.
public class Partytrack
{
	public static void start(int appId, string appKey)
	{
	}
}
