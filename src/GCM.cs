using UnityEngine;
using System.Linq;

/// <summary>
/// com.amazonaws.unity.AWSUnityGCMWrapper
/// </summary>
public class GCM
{
	/// <summary>
	/// Java class on the Android side, reached through JNI.
	/// </summary>
	private const string CLASS_NAME = "com.amazonaws.unity.AWSUnityGCMWrapper";
	
	/**
	 * Get the GCM device registration id.
	 * @return   the registration id, or "" if there's no existing registration id.
	 *
	 * @throws
	 * java.lang.IllegalStateException if request is present but does not include the Sender ID
	 * java.util.concurrent.TimeoutException if IPC to Play Services times out.
	 */
	public static string Register (params string[] senderId)
	{
		// Needs the Android player; this method does not check the platform itself.
		using (AndroidJavaClass gcm = new AndroidJavaClass (CLASS_NAME)) {
			// Several sender ids go over as one comma-separated string, so {"a","b"} becomes
			// "a,b".
			string senderIds = string.Join(",", senderId);
			return gcm.CallStatic<string>("register", senderIds);
		}
	}
	
	public static void Unregister()
	{
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass gcm = new AndroidJavaClass (CLASS_NAME)) {
				gcm.CallStatic("unregister");
			}
		}
	}

	/// <summary>
	/// Gives the name of the first Google account, or an empty string when there is none or the
	/// platform is not Android.
	/// </summary>
	public static string GetGMail()
	{
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				AndroidJavaClass accountManagerClass = new AndroidJavaClass("android.accounts.AccountManager");
				AndroidJavaObject accountManager = accountManagerClass.CallStatic<AndroidJavaObject>("get", activity);
				AndroidJavaObject accounts =  accountManager.Call<AndroidJavaObject>("getAccountsByType", "com.google");
				// Turns the returned Java array into managed objects so its length can be checked.
				AndroidJavaObject[] nativeArray = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]>(accounts.GetRawObject());
				if (nativeArray.Length > 0)
					return nativeArray[0].Get<string>("name");
			}
		}
		return string.Empty;
	}
}
