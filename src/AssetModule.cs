using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Assets by id. AssetTable (the soft update's AssetBundleData table) names the bundle of each id;
/// an asset is looked for under Resources first ("AssetBundles/{bundle}/{id}", then "{id}"), then in
/// its bundle through AssetBundleLoader. An id found nowhere gives null.
/// </summary>
public class AssetModule : TeldatiaModule, IAssetModule
{
    /// <summary>The table file of the soft update: AssetBundleData rows (assetId, bundleName).</summary>
    public const string AssetTableFileName = "AssetBundleData.txt";

    /// <summary>The bundle holding the AssetBundleManifest, as Unity names it after the build folder.</summary>
    public const string ManifestBundleName = "AssetBundles";

    /// <summary>Folder under Resources that mirrors the bundles.</summary>
    public const string ResourcesFolder = "AssetBundles";

    /// <summary>Loads from Resources, the way the assets are laid out before bundling.</summary>
    private class ResourcesLoader : IAssetLoader
    {
        public IEnumerator Process(AssetReq req)
        {
            if (!string.IsNullOrEmpty(req.bundleName))
            {
                req.asset = Resources.Load(string.Format("{0}/{1}/{2}", ResourcesFolder, req.bundleName, req.assetName), req.type);
            }
            if (req.asset == null)
            {
                req.asset = Resources.Load(req.assetName, req.type);
            }
            yield break;
        }

        public void Clear()
        {
            Resources.UnloadUnusedAssets();
        }
    }

    private IDictionary<string, AssetBundleData> assetTable;

    private Dictionary<string, UnityEngine.Object> loaded = new Dictionary<string, UnityEngine.Object>();

    /// <summary>Ids already reported as not found, so each is logged once.</summary>
    private HashSet<string> missing = new HashSet<string>();

    private ResourcesLoader resourcesLoader = new ResourcesLoader();

    private AssetBundleLoader bundleLoader;

    /// <summary>Null until Initialize has read the table; callers wait on that.</summary>
    public IDictionary<string, AssetBundleData> AssetTable
    {
        get { return assetTable; }
    }

    /// <summary>An asset already loaded under this id, else null.</summary>
    public UnityEngine.Object this[string key]
    {
        get
        {
            UnityEngine.Object asset;
            if (key != null && loaded.TryGetValue(key, out asset))
            {
                return asset;
            }
            return null;
        }
    }

    public override IEnumerator Initialize()
    {
        TeldatiaThread.Initialize();

        AssetBundleManifest manifest = null;
        string manifestPath = Path.Combine(SoftUpdateManager.softUpdatesPath, ManifestBundleName);
        if (File.Exists(manifestPath))
        {
            AssetBundle manifestBundle = AssetBundle.LoadFromFile(manifestPath);
            if (manifestBundle != null)
            {
                manifest = manifestBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            }
        }
        bundleLoader = new AssetBundleLoader(manifest, null);

        Dictionary<string, AssetBundleData> table = new Dictionary<string, AssetBundleData>();
        string text = TeldatiaAsset.GetSoftupdateText(AssetTableFileName);
        if (!string.IsNullOrEmpty(text))
        {
            foreach (AssetBundleData data in TeldatiaTextParser.Parse<AssetBundleData>(text))
            {
                if (!string.IsNullOrEmpty(data.assetId))
                {
                    table[data.assetId] = data;
                }
            }
        }
        assetTable = table;
        yield break;
    }

    public AssetWork CreateWork()
    {
        return new AssetWork(this);
    }

    public AssetReq<T> Parse<T>(string assetId) where T : UnityEngine.Object
    {
        return new AssetReq<T>(assetId, GetBundleName(assetId));
    }

    public IEnumerator LoadAsset(string assetID, Action<GameObject> endFunc)
    {
        return LoadAsset<GameObject>(assetID, endFunc);
    }

    public IEnumerator LoadAsset<T>(string assetID, Action<T> endFunc) where T : UnityEngine.Object
    {
        T asset = this[assetID] as T;
        if (asset == null && !string.IsNullOrEmpty(assetID))
        {
            AssetReq<T> req = Parse<T>(assetID);
            yield return TeldatiaThread.inst.StartCoroutine(Process(req));
            asset = req.Asset;
            if (asset == null && typeof(T).IsAssignableFrom(typeof(GameObject)))
            {
                asset = CreatePlaceholder(assetID) as T;
            }
            if (asset != null)
            {
                loaded[assetID] = asset;
            }
            else if (missing.Add(assetID))
            {
                TeldatiaDebug.LogWarning(string.Format("AssetModule: asset '{0}' not found", assetID));
            }
        }

        if (endFunc != null)
        {
            endFunc(asset);
        }
    }

    /// <summary>endFunc gets whether every id was found.</summary>
    public IEnumerator LoadAssets(string[] assetIds, Action<bool> endFunc = null)
    {
        bool isAllFound = true;
        foreach (string id in assetIds.Distinct())
        {
            yield return TeldatiaThread.inst.StartCoroutine(LoadAsset<UnityEngine.Object>(id, x => isAllFound &= x != null));
        }

        if (endFunc != null)
        {
            endFunc(isAllFound);
        }
    }

    public T LoadResource<T>(string path) where T : UnityEngine.Object
    {
        return Resources.Load<T>(path);
    }

    public void LoadEmptyScene()
    {
        TeldatiaSceneManager.LoadScene(Constants.SceneName.EmptySceneName);
    }

    /// <summary>Makes the scene's bundle available when the table names one, then loads the scene.</summary>
    public IEnumerator LoadScene(string name)
    {
        string bundleName = GetBundleName(name);
        if (bundleName != null && bundleLoader != null)
        {
            yield return TeldatiaThread.inst.StartCoroutine(bundleLoader.Process(new AssetReq(name, bundleName, typeof(UnityEngine.Object))));
        }

        AsyncOperation operation = TeldatiaSceneManager.LoadSceneAsync(name);
        while (operation != null && !operation.isDone)
        {
            yield return null;
        }
    }

    /// <summary>Forgets the work's assets and drops their bundles.</summary>
    public void Unload(AssetWork work)
    {
        if (work == null)
        {
            return;
        }

        foreach (string id in work.LoadedIds)
        {
            loaded.Remove(id);
            string bundleName = GetBundleName(id);
            if (bundleName != null && bundleLoader != null && WWWRef.cache.ContainsKey(bundleName))
            {
                bundleLoader.Clear(bundleName);
            }
        }
    }

    public void UnloadAll()
    {
        loaded.Clear();
        if (bundleLoader != null)
        {
            bundleLoader.Clear();
        }
        resourcesLoader.Clear();
    }

    private string GetBundleName(string assetId)
    {
        AssetBundleData data;
        if (assetTable != null && assetId != null && assetTable.TryGetValue(assetId, out data))
        {
            return data.bundleName;
        }
        return null;
    }

    /// <summary>Inactive holder of the placeholders, so that they stay unawakened like prefabs.</summary>
    private GameObject placeholderRoot;

    /// <summary>Resources/PrefabScripts.txt: the prefab ids that name no class, each with the script its root carries.</summary>
    public const string PrefabScriptsFileName = "PrefabScripts";

    private Dictionary<string, string> prefabScripts;

    /// <summary>
    /// The prefabs are engine assets that can't be had: a blank stand-in prefab, carrying the component that the id
    /// names (or that PrefabScripts gives for it), with blank children for its serialized object fields; a lookup on
    /// it that finds nothing gets a blank one (Placeholder). An id naming no component gives a bare blank object.
    /// </summary>
    private GameObject CreatePlaceholder(string assetId)
    {
        if (prefabScripts == null)
        {
            prefabScripts = new Dictionary<string, string>();
            TextAsset text = Resources.Load<TextAsset>(PrefabScriptsFileName);
            foreach (string line in text == null ? new string[0] : text.text.Split('\n'))
            {
                string[] fields = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length == 2)
                {
                    prefabScripts[fields[0]] = fields[1];
                }
            }
        }
        string script;
        Type type = typeof(AssetModule).Assembly.GetType(prefabScripts.TryGetValue(assetId, out script) ? script : assetId, false);
        if (type != null && (type.IsAbstract || !typeof(MonoBehaviour).IsAssignableFrom(type)))
        {
            type = null;
        }

        if (placeholderRoot == null)
        {
            placeholderRoot = Placeholder.Create("Placeholders");
            placeholderRoot.SetActive(false);
            DontDestroyOnLoad(placeholderRoot);
            Placeholder.fill = x => FillFields(x, 0);
        }
        GameObject go = new GameObject(assetId);
        go.transform.parent = placeholderRoot.transform;
        if (type != null && typeof(FrontView).IsAssignableFrom(type))
        {
            // A pop-up window's root is an NGUI panel, which FrontView.Open takes from its own object.
            go.AddComponent<UIPanel>();
        }
        if (type != null)
        {
            FillFields(go.AddComponent(type), 0);
        }
        Debug.Log(string.Format("AssetModule: asset '{0}' is a blank placeholder", assetId));
        return go;
    }

    /// <summary>Gives each serialized GameObject/component field a blank child, and each array or list an empty one.</summary>
    private static void FillFields(Component component, int depth)
    {
        for (Type t = component.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
        {
            if (t.Assembly != typeof(AssetModule).Assembly)
            {
                continue;
            }
            foreach (System.Reflection.FieldInfo field in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
            {
                if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) || field.IsNotSerialized || field.IsInitOnly || field.GetValue(component) != null)
                {
                    continue;
                }
                Type fieldType = field.FieldType;
                if (fieldType.IsArray && fieldType.GetArrayRank() == 1)
                {
                    field.SetValue(component, Array.CreateInstance(fieldType.GetElementType(), 0));
                }
                else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(component, Activator.CreateInstance(fieldType));
                }
                else if (fieldType.Assembly == typeof(AssetModule).Assembly && FindInParents(component, fieldType) != null)
                {
                    // A part's reference back to the view that holds it is that view, not a blank copy.
                    field.SetValue(component, FindInParents(component, fieldType));
                }
                else if (depth < 2 && (fieldType == typeof(GameObject) || (typeof(Component).IsAssignableFrom(fieldType) && !fieldType.IsAbstract)))
                {
                    GameObject child = new GameObject(field.Name);
                    child.transform.parent = component.transform;
                    if (fieldType == typeof(GameObject))
                    {
                        field.SetValue(component, child);
                    }
                    else if (fieldType == typeof(Transform))
                    {
                        field.SetValue(component, child.transform);
                    }
                    else
                    {
                        Component childComponent = child.AddComponent(fieldType);
                        field.SetValue(component, childComponent);
                        FillFields(childComponent, depth + 1);
                    }
                }
            }
        }
    }

    /// <summary>The component of this type on a parent of the component's object (a lookup that adds no blank).</summary>
    private static Component FindInParents(Component component, Type type)
    {
        for (Transform t = component.transform.parent; t != null; t = t.parent)
        {
            Component found = t.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>Resources first, then the bundle when the table names one.</summary>
    private IEnumerator Process(AssetReq req)
    {
        yield return TeldatiaThread.inst.StartCoroutine(resourcesLoader.Process(req));

        if (req.asset == null && req.bundleName != null && bundleLoader != null)
        {
            yield return TeldatiaThread.inst.StartCoroutine(bundleLoader.Process(req));
        }
    }
}
