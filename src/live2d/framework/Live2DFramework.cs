/*
 * Keeps one static platform manager: the setter replaces it, and the getter returns the last one
 * set, or null before any is set.
 */
namespace live2d.framework
{
	public class Live2DFramework
	{
		private static IPlatformManager platformManager;
		
		
		public static IPlatformManager getPlatformManager()
		{
			return Live2DFramework.platformManager;
		}
		
		public static void  setPlatformManager(IPlatformManager platformManager)
		{
			Live2DFramework.platformManager = platformManager;
		}
	}
}
