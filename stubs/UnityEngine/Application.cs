// Stands in for the Unity engine: Application (paths under the running program's folder, platform, version, Quit,
// log callbacks). The paths can be set with the environment variables UNITY_DATA_PATH, UNITY_PERSISTENT_DATA_PATH,
// UNITY_STREAMING_ASSETS_PATH and UNITY_TEMPORARY_CACHE_PATH; the platform with UNITY_PLATFORM (a RuntimePlatform name).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		public static event LogCallback logMessageReceivedThreaded;

		[Obsolete]
		public static void RegisterLogCallback(LogCallback handler)
		{
			logMessageReceived += handler;
		}

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			LogCallback handler = logMessageReceived;
			if (handler != null)
			{
				handler(condition, stackTrace, type);
			}
			handler = logMessageReceivedThreaded;
			if (handler != null)
			{
				handler(condition, stackTrace, type);
			}
		}

		private static string PathFromEnv(string variable, string fallback)
		{
			string path = Environment.GetEnvironmentVariable(variable);
			if (string.IsNullOrEmpty(path))
			{
				path = fallback;
			}
			Directory.CreateDirectory(path);
			return path.Replace('\\', '/');
		}

		private static string BaseDirectory
		{
			get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
		}

		public static string dataPath
		{
			get { return PathFromEnv("UNITY_DATA_PATH", Path.Combine(BaseDirectory, "Data")); }
		}

		public static string persistentDataPath
		{
			get { return PathFromEnv("UNITY_PERSISTENT_DATA_PATH", Path.Combine(BaseDirectory, "PersistentData")); }
		}

		public static string streamingAssetsPath
		{
			get { return PathFromEnv("UNITY_STREAMING_ASSETS_PATH", Path.Combine(BaseDirectory, "StreamingAssets")); }
		}

		public static string temporaryCachePath
		{
			get { return PathFromEnv("UNITY_TEMPORARY_CACHE_PATH", Path.Combine(BaseDirectory, "Temp")); }
		}

		public static RuntimePlatform platform
		{
			get
			{
				string name = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
				RuntimePlatform p;
				if (!string.IsNullOrEmpty(name) && Enum.TryParse(name, out p))
				{
					return p;
				}
				return RuntimePlatform.LinuxPlayer;
			}
		}

		public static bool isEditor
		{
			// Fixed at false in this stub, while Unity gives true when the code runs inside the
			// Unity editor.
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isMobilePlatform
		{
			get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
		}

		public static bool isFocused
		{
			// Always true in this stub, while Unity reports whether the player window currently
			// has focus.
			get { return true; }
		}

		public static string version { get; set; } = "1.0.0";

		public static string unityVersion
		{
			get { return "5.6.0f3"; }
		}

		public static string productName { get; set; } = "Game";

		public static string companyName { get; set; } = "Company";

		public static string identifier { get; set; } = "com.company.game";

		public static string bundleIdentifier
		{
			get { return identifier; }
		}

		/// <summary>
		/// Unity only reads this from the operating system and gives it no setter. In this stub it
		/// can be assigned and defaults to English.
		/// </summary>
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static int targetFrameRate { get; set; } = -1;

		public static bool runInBackground { get; set; }

		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

		public static bool isLoadingLevel
		{
			get { return false; }
		}

		public static string loadedLevelName
		{
			get { return SceneManagement.SceneManager.GetActiveScene().name; }
		}

		public static int loadedLevel
		{
			get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; }
		}

		public static void LoadLevel(string name)
		{
			SceneManagement.SceneManager.LoadScene(name);
		}

		public static void LoadLevel(int index)
		{
			SceneManagement.SceneManager.LoadScene(index);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return SceneManagement.SceneManager.LoadSceneAsync(name);
		}

		public static void Quit()
		{
			if (EngineLoop.QuitRequested)
			{
				return;
			}
			EngineLoop.BroadcastToAll("OnApplicationQuit");
			EngineLoop.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			// This stub only writes the URL to the log, while Unity hands it to the system so that
			// the default application opens it.
			Debug.Log("Application.OpenURL: " + url);
		}

		/// <summary>
		/// Both overloads are empty in this stub, so no file is written. Unity saves a PNG of the
		/// screen to the given file name.
		/// </summary>
		public static void CaptureScreenshot(string filename)
		{
		}

		public static void CaptureScreenshot(string filename, int superSize)
		{
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum ThreadPriority
	{
		Low = 0,
		BelowNormal = 1,
		Normal = 2,
		High = 4
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
		Hungarian = Hugarian
	}
}
