// Stand-in for Prime31's Facebook plugin: the events of a Facebook login.
using System;

namespace Prime31
{
	public class FacebookManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action<P31Error> loginFailedEvent;

		internal static void OnLoginFailed(P31Error error)
		{
			if (loginFailedEvent != null)
				loginFailedEvent(error);
		}
	}
}
