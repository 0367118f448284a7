// Stand-in for Prime31's Etcetera plugin for Android: the text-to-speech events. No device: they never fire.
using System;

namespace Prime31
{
	public class EtceteraAndroidManager
	{
		public static event Action ttsInitializedEvent;
		public static event Action ttsFailedToInitializeEvent;
	}
}
