// Stands in for the Unity engine: SystemInfo, answered from the machine the program runs on.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel
		{
			get { return "PC"; }
		}

		public static string deviceName
		{
			get { return Environment.MachineName; }
		}

		public static string deviceUniqueIdentifier
		{
			get
			{
				using (SHA1 sha = SHA1.Create())
				{
					byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
					StringBuilder sb = new StringBuilder();
					foreach (byte b in hash)
					{
						sb.Append(b.ToString("x2"));
					}
					return sb.ToString();
				}
			}
		}

		public static string operatingSystem
		{
			get { return Environment.OSVersion.ToString(); }
		}

		public static int systemMemorySize
		{
			// TotalAvailableMemoryBytes is what the garbage collector may use, which can be a
			// container or process limit rather than the machine's physical memory.
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}

		public static int graphicsMemorySize
		{
			get { return 0; }
		}

		public static int processorCount
		{
			get { return Environment.ProcessorCount; }
		}

		public static string graphicsDeviceName
		{
			get { return "Null Device"; }
		}

		public static bool supportsImageEffects
		{
			get { return false; }
		}

		public static bool supportsRenderTextures
		{
			get { return false; }
		}
	}
}
