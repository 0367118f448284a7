/*
 * Formats user-facing text; GetDisconnectMessage places the player name before a fixed disconnect
 * suffix.
 */
namespace Assets.Scripts.CoBattle.Model
{
	//外部與內部溝通的管道
	public class OutSideData
	{		
		public OutSideData ()
		{
		}
		
		public static string GetDisconnectMessage(string name)
		{
			return string.Format("{0}離線",name);
		}
	}
}
