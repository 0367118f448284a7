// Stand-in for Prime31's Facebook plugin: the Graph API client. Not signed in here: every request completes with an
// error and no result.
using System;

namespace Prime31
{
	public class Facebook
	{
		private const string NOT_SIGNED_IN = "not signed in to Facebook";

		private static readonly Facebook _instance = new Facebook();

		public static Facebook instance
		{
			get { return _instance; }
		}

		public void getMe(Action<string, FacebookMeResult> completionHandler)
		{
			if (completionHandler != null)
				completionHandler(NOT_SIGNED_IN, null);
		}

		public void getFriends(Action<string, FacebookFriendsResult> completionHandler)
		{
			if (completionHandler != null)
				completionHandler(NOT_SIGNED_IN, null);
		}

		public void graphRequest(string graphPath, HTTPVerb httpMethod, Action<string, object> completionHandler)
		{
			if (completionHandler != null)
				completionHandler(NOT_SIGNED_IN, null);
		}
	}
}
