// Stands in for the Unity engine: AssetBundle, AssetBundleManifest and Caching. Unity's bundle format can't be read
// here: a bundle loads (when its bytes exist) but holds no assets, so LoadAsset gives null.
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public Object mainAsset
		{
			get { return null; }
		}

		public bool isStreamedSceneAssetBundle
		{
			get { return false; }
		}

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			AssetBundle bundle = new AssetBundle();
			bundle.name = Path.GetFileName(path);
			return bundle;
		}

		/// <summary>
		/// Any non-empty array gives a bundle here. Unity reads the bytes as a bundle and gives
		/// null when they are not one.
		/// </summary>
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			if (binary == null || binary.Length == 0)
			{
				return null;
			}
			return new AssetBundle();
		}

		/// <summary>
		/// Both async loaders finish before they return in this stub. In Unity the request
		/// completes on a later frame.
		/// </summary>
		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			AssetBundleCreateRequest request = new AssetBundleCreateRequest();
			request.m_Bundle = LoadFromFile(path);
			request.Complete();
			return request;
		}

		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
		{
			AssetBundleCreateRequest request = new AssetBundleCreateRequest();
			request.m_Bundle = LoadFromMemory(binary);
			request.Complete();
			return request;
		}

		public bool Contains(string name)
		{
			return false;
		}

		public string[] GetAllAssetNames()
		{
			return new string[0];
		}

		public Object LoadAsset(string name)
		{
			return null;
		}

		public Object LoadAsset(string name, System.Type type)
		{
			return null;
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return null;
		}

		public AssetBundleRequest LoadAssetAsync(string name)
		{
			return LoadAssetAsync(name, typeof(Object));
		}

		public AssetBundleRequest LoadAssetAsync<T>(string name)
		{
			return LoadAssetAsync(name, typeof(T));
		}

		public AssetBundleRequest LoadAssetAsync(string name, System.Type type)
		{
			AssetBundleRequest request = new AssetBundleRequest();
			request.Complete();
			return request;
		}

		public Object[] LoadAllAssets()
		{
			return new Object[0];
		}

		public T[] LoadAllAssets<T>() where T : Object
		{
			return new T[0];
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			m_Destroyed = true;
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle m_Bundle;

		public AssetBundle assetBundle
		{
			get { return m_Bundle; }
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset
		{
			get { return null; }
		}

		public Object[] allAssets
		{
			get { return new Object[0]; }
		}
	}

	public class AssetBundleManifest : Object
	{
		public string[] GetAllAssetBundles()
		{
			return new string[0];
		}

		public string[] GetAllDependencies(string assetBundleName)
		{
			return new string[0];
		}

		public string[] GetDirectDependencies(string assetBundleName)
		{
			return new string[0];
		}
	}

	public static class Caching
	{
		public static bool CleanCache()
		{
			return true;
		}

		public static bool ClearCache()
		{
			return true;
		}

		public static long spaceOccupied
		{
			get { return 0; }
		}
	}
}
