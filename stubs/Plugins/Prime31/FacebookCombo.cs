// Stand-in for Prime31's Facebook plugin: FacebookCombo, the native Facebook session. Sign-in is not available
// here: there is never a valid session, and a login attempt reports that the user cancelled it.
namespace Prime31
{
	public class FacebookCombo
	{
		public static void init()
		{
		}

		public static bool isSessionValid()
		{
			return false;
		}

		public static string getAccessToken()
		{
			return string.Empty;
		}

		public static void loginWithReadPermissions(string[] permissions)
		{
			FacebookManager.OnLoginFailed(new P31Error("login cancelled: Facebook sign-in is not available"));
		}

		public static void logout()
		{
		}

		/// <summary>No dialog can be shown; no request is sent.</summary>
		public static void showGameRequestDialog(FacebookGameRequestContent content)
		{
		}
	}
}
