// Stands in for the Unity engine: PlayerPrefs, kept in the file PlayerPrefs.txt under Application.persistentDataPath
// (one "kind<TAB>key<TAB>value" line each, key and value escaped); Save writes it, and so does the end of the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> s_Values;
		private static bool s_Dirty;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, object>();
					Read();
					AppDomain.CurrentDomain.ProcessExit += (sender, e) => { if (s_Dirty) Save(); };
				}
				return s_Values;
			}
		}

		private static void Read()
		{
			string path = FilePath;
			if (!File.Exists(path))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = Unescape(parts[1]);
				string value = Unescape(parts[2]);
				switch (parts[0])
				{
					case "i":
						s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture);
						break;
					case "f":
						s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture);
						break;
					default:
						s_Values[key] = value;
						break;
				}
			}
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		public static void Save()
		{
			lock (Values)
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, object> kv in s_Values)
				{
					string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
					string value = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
					sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
				}
				File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
				s_Dirty = false;
			}
		}

		private static void Set(string key, object value)
		{
			lock (Values)
			{
				s_Values[key] = value;
				s_Dirty = true;
			}
		}

		private static object Get(string key)
		{
			lock (Values)
			{
				object v;
				return s_Values.TryGetValue(key, out v) ? v : null;
			}
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? string.Empty);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v = Get(key);
			return v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v = Get(key);
			return v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			object v = Get(key);
			return v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Get(key) != null;
		}

		public static void DeleteKey(string key)
		{
			lock (Values)
			{
				s_Values.Remove(key);
				s_Dirty = true;
			}
		}

		public static void DeleteAll()
		{
			lock (Values)
			{
				s_Values.Clear();
				s_Dirty = true;
			}
		}
	}
}
