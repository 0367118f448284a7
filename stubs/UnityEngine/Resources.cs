// Stands in for the Unity engine: Resources. Text assets are read from files under the Resources folder of the
// running program (or the folder named by the environment variable UNITY_RESOURCES_PATH): Load("a/b") finds
// a/b.txt, a/b.bytes, a/b.json, a/b.xml, a/b.csv or a/b. Any other asset (a prefab) is what the host's Resources.prefabs
// gives, else null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly string[] s_TextExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt", "" };

		public static string RootPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(AppContext.BaseDirectory, "Resources");
				}
				return path;
			}
		}

		private static string FindFile(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			string basePath = Path.Combine(RootPath, path.Replace('\\', '/'));
			foreach (string ext in s_TextExtensions)
			{
				string candidate = basePath + ext;
				if (File.Exists(candidate))
				{
					return candidate;
				}
			}
			return null;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		/// <summary>The assets that are not files (prefabs), by path and type, when the host gives them; else null.</summary>
		public static Func<string, Type, Object> prefabs;

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				return prefabs == null ? null : prefabs(path, systemTypeInstance);
			}
			string file = FindFile(path);
			if (file == null)
			{
				return null;
			}
			TextAsset asset = new TextAsset(File.ReadAllBytes(file));
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return LoadAsync(path, typeof(Object));
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return LoadAsync(path, typeof(T));
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest request = new ResourceRequest();
			request.m_Asset = Load(path, type);
			request.Complete();
			return request;
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine(RootPath, path ?? string.Empty);
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
			{
				foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
				{
					TextAsset asset = new TextAsset(File.ReadAllBytes(file));
					asset.name = Path.GetFileNameWithoutExtension(file);
					list.Add(asset);
				}
			}
			return list.ToArray();
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in LoadAll(path, typeof(T)))
			{
				list.Add((T)o);
			}
			return list.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			GC.Collect();
			return op;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;

		public Object asset
		{
			get { return m_Asset; }
		}
	}
}
