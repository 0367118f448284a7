// Stand-in for Prime31's Etcetera plugin for Android: the inline web view. No device here: nothing is shown.
namespace Prime31
{
	public class EtceteraAndroid
	{
		public static void inlineWebViewShow(string url, int x, int y, int width, int height)
		{
		}

		public static void inlineWebViewClose()
		{
		}
	}
}
