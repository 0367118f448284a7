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
    private static GameObject placeholderRoot;

    /// <summary>Resources/PrefabScripts.txt: the prefab ids that name no class, and the fields (Script.field) holding a row prefab or a hidden pane, each with the scripts its root carries (and for a prefab, the parts that no field names, Name=Script each, or Name=onClick=Script.Method for a button whose tap runs that method of a script above it); for a list field, its slots (Name=Script each; a slot that two lists name alike is one object); for an array field, its slots' names (or Name=Script each; onClick=Script.Method: a button on each slot running its script's method); for a component field, the path its blank sits at (Path/Name; a GameObject field's is the object there, or Path/Name=Script a page there); for an object field, onClick=Method for a button on its blank whose tap runs that method (onClick=Script.Method(Script.field): given that field of a script of the blank or above it; a button field's line may add scripts to it; onChange=Script.Method: a toggle on it whose change runs that method of its script, given its value; for a toggle, input or slider field, onChange=Method); for a number, word or enum field, its value.</summary>
    public const string PrefabScriptsFileName = "PrefabScripts";

    private static Dictionary<string, string[]> prefabScripts;

    /// <summary>The scripts PrefabScripts gives for a prefab id (or for a Script.field), else null.</summary>
    private static string[] PrefabScripts(string assetId)
    {
        if (prefabScripts == null)
        {
            prefabScripts = new Dictionary<string, string[]>();
            TextAsset text = Resources.Load<TextAsset>(PrefabScriptsFileName);
            foreach (string line in text == null ? new string[0] : text.text.Split('\n'))
            {
                string[] fields = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length > 1)
                {
                    prefabScripts[fields[0]] = fields.Skip(1).ToArray();
                }
            }
        }
        string[] scripts;
        return prefabScripts.TryGetValue(assetId, out scripts) ? scripts : null;
    }

    private static List<Type> ScriptTypes(string[] scripts)
    {
        List<Type> types = new List<Type>();
        foreach (string script in scripts)
        {
            // A page that carries no script (Name=) names none.
            Type type = script.Length == 0 ? null : typeof(AssetModule).Assembly.GetType(script, false);
            if (type != null && !type.IsAbstract && typeof(MonoBehaviour).IsAssignableFrom(type))
            {
                types.Add(type);
            }
        }
        return types;
    }

    /// <summary>
    /// The prefabs are engine assets that can't be had: a blank stand-in prefab, carrying the component that the id
    /// names (or the scripts that PrefabScripts gives for it), with blank children for their serialized object fields;
    /// a lookup on it that finds nothing gets a blank one (Placeholder). An id naming no component gives a bare blank object.
    /// </summary>
    private GameObject CreatePlaceholder(string assetId)
    {
        List<Type> types = ScriptTypes(PrefabScripts(assetId) ?? new[] { assetId });

        if (placeholderRoot == null)
        {
            placeholderRoot = Placeholder.Create("Placeholders");
            placeholderRoot.SetActive(false);
            DontDestroyOnLoad(placeholderRoot);
            Placeholder.fill = x => { FillFields(x, 0); FillActor(x); };
            // A part of an actor (its reach, its weapon, or a skill effect's weapon, which its caster holds) is no fighter: a
            // blow's trigger that asks it for an Actor finds none; nor is a blank a flying item (as no field's blank is): a
            // throw's blank ball asked for one finds none.
            Placeholder.answers = (x, type) => type.Namespace != typeof(Assets.Scripts.Battle.View.Effect.FlyPackage.FlyItem).Namespace && (!typeof(Assets.Scripts.Battle.Controller.ActorPackage.Actor).IsAssignableFrom(type) || x.GetComponents<Weapon>().Length == 0 && (x.transform.parent == null || x.transform.parent.GetComponentsInParent<Assets.Scripts.Battle.Controller.ActorPackage.Actor>(true).Length == 0));
            // Past the lists' slots: its lists and arrays are kept.
            Placeholder.fillOnWake = x => FillFields(x, 2);
        }
        GameObject go = new GameObject(assetId);
        go.transform.parent = placeholderRoot.transform;
        if (types.Any(x => typeof(FrontView).IsAssignableFrom(x)))
        {
            // A pop-up window's root is an NGUI panel, which FrontView.Open takes from its own object.
            go.AddComponent<UIPanel>();
        }
        foreach (Type type in types)
        {
            go.AddComponent(type);
        }
        foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
        {
            FillFields(script, 0);
            FillActor(script);
        }
        foreach (string[] part in (PrefabScripts(assetId) ?? new string[0]).Select(x => x.Split('=')).Where(x => x.Length > 1))
        {
            // A part of the prefab that no field names (Name=Script): a blank child carrying that script, which wakes with the view.
            GameObject child = (GameObject)CreateBlank(part[0], typeof(GameObject), go.transform, 0);
            foreach (Type type in ScriptTypes(new[] { part[1] }))
            {
                FillFields(child.AddComponent(type), 1);
            }
            // A part that is a button (Name=onClick=Script.Method, Name may be Path/Name): its tap runs that method of a script above it (the arena top's buttons).
            if (part[1] == "onClick")
            {
                string[] method = part[2].Split('.');
                EventDelegate.Add(child.AddComponent<UIButton>().onClick, new EventDelegate(child.GetComponentsInParent<MonoBehaviour>(true).First(x => x.GetType().Name == method[0]), method[1]));
            }
        }
        Debug.Log(string.Format("AssetModule: asset '{0}' is a blank placeholder ({1} objects)", assetId, go.GetComponentsInChildren<Transform>(true).Length));
        return go;
    }

    /// <summary>How many blank slots a serialized array of objects holds: the code indexes the slots its prefab has.</summary>
    private const int BlankSlots = 5;

    /// <summary>
    /// The serialized arrays and lists whose slots the code pairs with a fixed count: the skill buttons, one a hero's skill
    /// (HeroModel.skillDatas), the fever gauge's bars, one a bar mode (BattleFeverTime), and the battle report's hero
    /// icons, one a team member (the team's fourth slot is the helper's, FriendIcon), the battle adjust's team slots, one
    /// a member of the team it fills (BattleAdjustSystem.teamMemberUIs), a stage's stars, one a star condition
    /// (MissionStage.missionStars), and an arena rival's member icons, one a star row (RivalItem.MemberIcon); arrays of plain objects or widgets among them get their slots at any depth.
    /// </summary>
    private static readonly Dictionary<string, int> FixedSlots = new Dictionary<string, int> { { "skillButton", 3 }, { "barNode", 3 }, { "bar", 3 }, { "barLight", 3 }, { "barButton", 3 }, { "BattleIcons", 3 }, { "teamMemberUIs", 3 }, { "missionStars", 3 }, { "MemberIcon", 3 }, { "GameObjectList", 0 } };

    /// <summary>How many blank slots a serialized array or list of that field holds.</summary>
    private static int SlotCount(string field)
    {
        return FixedSlots.ContainsKey(field) ? FixedSlots[field] : BlankSlots;
    }

    /// <summary>How deep blank children go: a script's field, its fields' fields... (arrays of blanks only two levels deep); deeper, a blank's fields are filled as it wakes.</summary>
    private const int BlankDepth = 4;

    /// <summary>
    /// Gives each serialized GameObject/component field a blank child, each array of them BlankSlots blank children,
    /// each other array or list an empty one, each text asset a blank one: the fields of the game's scripts, and of
    /// NGUI's components those that hold a widget (a toggle's active sprite, a bar's foreground, an input's label); an
    /// animator gets a blank controller.
    /// </summary>
    public static void FillFields(Component component, int depth)
    {
        Animator animator = component as Animator;
        if (animator != null && animator.runtimeAnimatorController == null)
        {
            // A blank animator has a blank controller, whose one clip is blank (the code waits for its first clip).
            AnimatorOverrideController controller = new AnimatorOverrideController();
            controller["Blank"] = new AnimationClip();
            animator.runtimeAnimatorController = controller;
        }
        Renderer renderer = component as Renderer;
        if (renderer != null && renderer.material == null)
        {
            // A blank renderer draws a blank texture of a size (the league map sizes its camera by its map's).
            renderer.material = new Material((Shader)null) { mainTexture = new Texture2D(1, 1) };
        }
        UIGrid grid = component as UIGrid;
        if (grid != null && grid.maxPerLine == 0)
        {
            // A blank grid lays its cells out in lines of BlankSlots: the code divides by the line of its prefab's grid.
            grid.maxPerLine = BlankSlots;
        }
        for (Type t = component.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
        {
            if (t.Assembly != typeof(AssetModule).Assembly && t.Assembly != typeof(UIWidget).Assembly)
            {
                continue;
            }
            foreach (System.Reflection.FieldInfo field in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
            {
                Type fieldType = field.FieldType;
                // What PrefabScripts gives the field, under its script's name or the name of the class that declares it.
                string[] given = PrefabScripts(component.GetType().Name + "." + field.Name) ?? PrefabScripts(t.Name + "." + field.Name);
                // A number, word or named value the prefab sets (Script.field Value, or Name=Value for the blank of each name: a list's slots) is set as it.
                string[] value = fieldType.IsPrimitive || fieldType.IsEnum || fieldType == typeof(string) ? given : null;
                if (value != null)
                {
                    string set = value.Select(x => x.Split('=')).Where(x => x.Length == 1 || x[0] == component.name).Select(x => x.Last()).FirstOrDefault();
                    if (set != null)
                    {
                        field.SetValue(component, fieldType.IsEnum ? Enum.Parse(fieldType, set) : Convert.ChangeType(set, fieldType));
                    }
                    continue;
                }
                bool isList = fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>);
                // A serialized list that its declaration makes empty is the prefab's list, holding its slots (at any depth
                // where PrefabScripts names them); so is an array whose declaration's slots are empty, where PrefabScripts names its slots.
                string[] slotScripts = isList ? given : null;
                bool slots = isList && (depth < 2 || slotScripts != null) && IsBlankable(fieldType.GetGenericArguments()[0]) && !fieldType.GetGenericArguments()[0].IsInstanceOfType(component);
                if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) || (t.Assembly == typeof(UIWidget).Assembly && !typeof(UIWidget).IsAssignableFrom(fieldType)) || field.IsNotSerialized || field.IsInitOnly || (field.GetValue(component) != null && !(slots && ((System.Collections.IList)field.GetValue(component)).Count == 0) && !(given != null && field.GetValue(component) is object[] initial && initial.All(x => x == null))))
                {
                    continue;
                }
                // A GameObject field the inspector hides is set by the code, never by the prefab (InfiniteView.backgroundScene: the scene it loads).
                if (fieldType == typeof(GameObject) && given == null && field.IsDefined(typeof(HideInInspector), false))
                {
                    continue;
                }
                // The battle view is a prefab of its own (BattleView) that a battle's top loads and swaps its view in:
                // a field for it is set by that code, never in another prefab; so is the stage manager, which the
                // battle makes (a teaching page's BattleAdvancedStageManager).
                if (typeof(BattleView).IsAssignableFrom(fieldType) || typeof(StageManager).IsAssignableFrom(fieldType))
                {
                    continue;
                }
                // A list whose slots PrefabScripts names (Script.field Name=Script...) holds one blank child each, of that
                // name (the one the code looks it up by, e.g. View.OpenChild), carrying that script, filled as a slot of a
                // top list however deep the list sits.
                if (slotScripts != null)
                {
                    System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(fieldType);
                    foreach (string[] slot in slotScripts.Select(x => x.Split('=')))
                    {
                        list.Add(CreateBlank(slot.Length > 1 ? slot[0] : field.Name + list.Count, fieldType.GetGenericArguments()[0], component.transform, Math.Min(depth, 1), new[] { slot.Last() }));
                        // A row of a window (the refine window's abilities, a talent's nodes) is shown with it; a view's
                        // child page (children, Transforms) waits for the view's code to open it.
                        if (list[list.Count - 1] is Component row && !(row is Transform))
                        {
                            row.gameObject.SetActive(true);
                        }
                    }
                    field.SetValue(component, list);
                }
                else if (isList)
                {
                    System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(fieldType);
                    for (int i = 0; slots && i < SlotCount(field.Name); i++)
                    {
                        list.Add(CreateBlank(field.Name + i, fieldType.GetGenericArguments()[0], component.transform, depth));
                    }
                    field.SetValue(component, list);
                }
                else if (fieldType.IsArray && fieldType.GetArrayRank() == 1)
                {
                    string[] slotNames = given == null ? null : given.Where(x => !x.StartsWith("onClick=")).ToArray();
                    bool blanks = (depth < 2 || slotNames != null || (FixedSlots.ContainsKey(field.Name) && depth < BlankDepth && fieldType.GetElementType().Assembly != typeof(AssetModule).Assembly)) && IsBlankable(fieldType.GetElementType()) && !fieldType.GetElementType().IsInstanceOfType(component);
                    // The battle's tuning values (BattleModel.SizeMass...) are read by slot too: zeros; and the names of
                    // its hurt numbers' states (HurtTextManager.animNames): blank ones; and values whose slots PrefabScripts
                    // names (the kacha showcase's partner art places, KachaEquipmentPartnerCgAnim.position): zeros, or the values it gives.
                    bool values = (fieldType.GetElementType().IsValueType && component.GetType().Namespace != null && component.GetType().Namespace.StartsWith("Assets.Scripts.Battle"))
                        || (fieldType.GetElementType() == typeof(string) && component is HurtTextManager) || (fieldType.GetElementType().IsValueType && slotNames != null);
                    // An array whose slots PrefabScripts names (Script.field Name... or Name=Script...) holds one blank of each name, at any depth, as its code finds them (the league map's flags, Flag0...), carrying its script if named (the album's books; a GameObject slot is a part of the prefab, hidden till shown: the bag's gem window, PackItemContent.UsedWindow).
                    Array array = Array.CreateInstance(fieldType.GetElementType(), blanks || values ? (slotNames != null ? slotNames.Length : SlotCount(field.Name)) : 0);
                    for (int i = 0; blanks && i < array.Length; i++)
                    {
                        // A slot of places sits in a holder of its own, which the code may show or hide (ChartsSystem's
                        // treasureParent[i].parent), never the script's object.
                        Transform parent = component.transform;
                        if (fieldType.GetElementType() == typeof(Transform))
                        {
                            parent = new GameObject(field.Name + i).transform;
                            parent.parent = component.transform;
                        }
                        string[] slot = slotNames != null ? slotNames[i].Split('=') : new[] { field.Name + i };
                        array.SetValue(CreateBlank(slot[0], fieldType.GetElementType(), parent, depth, slot.Length > 1 ? new[] { fieldType.GetElementType() == typeof(GameObject) ? slotNames[i] : slot[1] } : null), i);
                        // A GameObject slot whose script shows what its UISaveData holds (UIGetSaveData: the arena top's names over its team) is shown with the prefab.
                        if (slot.Length > 1 && array.GetValue(i) is GameObject shown && ScriptTypes(new[] { slot[1] }).Any(x => typeof(UIGetSaveData).IsAssignableFrom(x)))
                        {
                            shown.SetActive(true);
                        }
                    }
                    // A named value slot's value (Name=x,y,z: the kacha showcase's art places and scales).
                    for (int i = 0; values && slotNames != null && i < array.Length; i++)
                    {
                        string[] slot = slotNames[i].Split('=');
                        if (slot.Length > 1)
                        {
                            float[] v = slot[1].Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                            array.SetValue(fieldType.GetElementType() == typeof(Vector3) ? new Vector3(v[0], v[1], v[2]) : Convert.ChangeType(slot[1], fieldType.GetElementType(), System.Globalization.CultureInfo.InvariantCulture), i);
                        }
                    }
                    // A button slot's tap handed a value of its row (onClick=Method(Script.field)): that method of the script, given that field of the slot's script (the goddess's worship buttons, each its UISaveData's value).
                    foreach (string[] tap in (given ?? new string[0]).Where(x => x.StartsWith("onClick=")).Select(x => x.Substring(8).Split('(', '.', ')')))
                    {
                        foreach (UIButton slot in array.OfType<UIButton>())
                        {
                            EventDelegate tapped = new EventDelegate((MonoBehaviour)component, tap[0]);
                            tapped.parameters[0] = new EventDelegate.Parameter(slot.GetComponent(ScriptTypes(new[] { tap[1] })[0]), tap[2]);
                            EventDelegate.Add(slot.onClick, tapped);
                        }
                    }
                    // A script slot's tap (onClick=Script.Method): a button added on its object runs that method of its script (the home page's offer buttons).
                    foreach (string[] tap in (given ?? new string[0]).Where(x => x.StartsWith("onClick=") && !x.Contains('(')).Select(x => x.Substring(8).Split('.')))
                    {
                        foreach (Component slot in array.OfType<Component>())
                        {
                            EventDelegate.Add(slot.gameObject.AddComponent<UIButton>().onClick, new EventDelegate(slot.GetComponents<MonoBehaviour>().First(x => x.GetType().Name == tap[0]), tap[1]));
                        }
                    }
                    field.SetValue(component, array);
                }
                else if (fieldType == typeof(TextAsset))
                {
                    // A file the prefab holds (a Live2D model, motion or physics) is blank too.
                    field.SetValue(component, new TextAsset());
                }
                else if (typeof(Component).IsAssignableFrom(fieldType) && fieldType != typeof(Transform) && component.GetComponentsInParent(fieldType, true).Any(x => x != component))
                {
                    // A field for a script of the same object or of one above it points at that script (never the
                    // script itself: an effect's hit effect is another one).
                    field.SetValue(component, component.GetComponentsInParent(fieldType, true).First(x => x != component));
                }
                else if (IsBlankable(fieldType) && !fieldType.IsInstanceOfType(component))
                {
                    if (depth < BlankDepth)
                    {
                        // A field's blank that PrefabScripts places (Script.field Path/Name) sits where its prefab's code finds it by path too;
                        // placed as a page (Path/Name=Script), it carries its script (a pane beside the one whose script shows it).
                        string[] scripts = given;
                        bool placed = scripts != null && scripts[0].Contains('/');
                        bool page = placed && scripts[0].Contains('=');
                        // An animator's states that its code waits for: its controller's transitions (From>To, or From>To:parameter),
                        // and the events its states' clips send (State@Time=Method, or Method:Word), for an animator field or a GameObject's.
                        bool states = scripts != null && (fieldType == typeof(Animator) || scripts.Any(x => x.Contains('@')));
                        bool button = scripts != null && fieldType == typeof(UIButton);
                        // Another component field's tap (Script.field onClick=Method: a row's leader icon, a UITexture) is a button added on its object.
                        bool pressed = scripts != null && !button && fieldType != typeof(GameObject) && scripts.Any(x => x.StartsWith("onClick="));
                        bool toggled = scripts != null && (fieldType == typeof(UIToggle) || fieldType == typeof(UIInput) || fieldType == typeof(UISlider));
                        // A GameObject field placed at a path is the object there (a pane's way back to the one beside it).
                        UnityEngine.Object blank = placed && !page && fieldType == typeof(GameObject) ? component.transform.Find(scripts[0]).gameObject
                            : CreateBlank(placed ? scripts[0].Split('=')[0] : field.Name, fieldType, component.transform, depth, placed && !page || states || button || pressed || toggled ? null : scripts);
                        // A blank that carries the prefab's button (Script.field onClick=Method, hidden till shown; a button field's blank is that button, shown with its window): its tap runs that method of the script,
                        // or onClick=Script.Method of a script above it, given the blank's script that the method takes, or the blank itself for a GameObject (a cell's tap: its view's handler, given the cell),
                        // or onClick=Script.Method(Script.field), given that field of a script of the blank or above it (a row's value: the star gather row's claim, StarGatherListItem.thisIndex).
                        foreach (string[] tap in (scripts ?? new string[0]).Select(x => x.Split('=', '(', ')')).Where(x => x[0] == "onClick" && (blank is GameObject || button || pressed)))
                        {
                            string[] method = tap[1].Split('.');
                            MonoBehaviour target = method.Length > 1 ? component.GetComponentsInParent<MonoBehaviour>(true).First(x => x.GetType().Name == method[0]) : (MonoBehaviour)component;
                            EventDelegate tapped = new EventDelegate(target, method.Last());
                            foreach (System.Reflection.ParameterInfo parameter in method.Length > 1 ? target.GetType().GetMethod(method[1]).GetParameters() : new System.Reflection.ParameterInfo[0])
                            {
                                GameObject tappedObject = button || pressed ? ((Component)blank).gameObject : (GameObject)blank;
                                tapped.parameters[parameter.Position] = tap.Length > 2 ? new EventDelegate.Parameter(tappedObject.GetComponentInParent(ScriptTypes(new[] { tap[2].Split('.')[0] })[0], true), tap[2].Split('.')[1])
                                    : new EventDelegate.Parameter(parameter.ParameterType == typeof(GameObject) ? tappedObject : tappedObject.GetComponent(parameter.ParameterType), null);
                            }
                            EventDelegate.Add((button ? (UIButton)blank : (pressed ? ((Component)blank).gameObject : (GameObject)blank).AddComponent<UIButton>()).onClick, tapped);
                        }
                        // A row's toggle (Script.field onChange=Script.Method): its change runs that method of the blank's script, given the toggle's value;
                        // a toggle, input or slider field's blank is that toggle, input or slider (Script.field onChange=Method: a method of the script, given the value if it takes one; onChange=Script.Method: of a script above it, a row's window: PackageObject.doubleToggle).
                        foreach (string[] change in (scripts ?? new string[0]).Select(x => x.Split('=', '.')).Where(x => x[0] == "onChange" && (blank is GameObject || toggled)))
                        {
                            UnityEngine.Object changing = toggled ? blank : ((GameObject)blank).AddComponent<UIToggle>();
                            EventDelegate changed = new EventDelegate(toggled ? (change.Length > 2 ? component.GetComponentsInParent<MonoBehaviour>(true).First(x => x.GetType().Name == change[1]) : (MonoBehaviour)component) : ((GameObject)blank).GetComponents<MonoBehaviour>().First(x => x.GetType().Name == change[1]), change.Last());
                            if (changed.parameters.Length > 0) changed.parameters[0] = new EventDelegate.Parameter(changing, "value");
                            EventDelegate.Add(changing is UIToggle toggle ? toggle.onChange : changing is UISlider slider ? slider.onChange : ((UIInput)changing).onChange, changed);
                        }
                        Animator animated = states ? blank as Animator ?? ((GameObject)blank).GetComponent<Animator>() : null;
                        foreach (string[] transition in (states ? scripts : new string[0]).Where(x => x.Contains('>')).Select(x => x.Split('>', ':')))
                        {
                            animated.runtimeAnimatorController.AddTransition(transition[0], transition[1], transition.Length > 2 ? transition[2] : null);
                        }
                        // A state's clip ends at its last event; the events go to the scripts the line names on the animator's object (its
                        // listener), and the animator starts at its blank state, where a state with no transition goes back.
                        foreach (IGrouping<string, string[]> clip in (states ? scripts : new string[0]).Where(x => x.Contains('@')).Select(x => x.Split('@', '=', ':')).GroupBy(x => x[0]))
                        {
                            AnimationEvent[] events = clip.Select(x => new AnimationEvent { time = float.Parse(x[1], System.Globalization.CultureInfo.InvariantCulture), functionName = x[2], stringParameter = x.Length > 3 ? x[3] : null }).ToArray();
                            ((AnimatorOverrideController)animated.runtimeAnimatorController)[clip.Key] = new AnimationClip { length = events.Max(x => x.time), events = events };
                            animated.Play("Blank");
                        }
                        // The scripts on the animator's object, or on a button field's (LeagueView.HomeBtn TeldatiaUIHomeButton, whose tap is the message its script takes).
                        foreach (Type script in ScriptTypes((states || button ? scripts : new string[0]).Where(x => !x.Contains('>') && !x.Contains('@')).ToArray()))
                        {
                            FillFields((animated ?? (Component)blank).gameObject.AddComponent(script), depth + 1);
                        }
                        field.SetValue(component, blank);
                    }
                    else
                    {
                        // Deeper than the blanks go: filled as the component wakes, where its own code first needs them.
                        Placeholder.FillOnWake(component);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A blank actor has what its prefab's art gives a fight: a body (a solid collider) with its head, center and foot
    /// (BuffRoot: where hits, hurt numbers and bars show), weapons whose colliders are closed triggers in front of it,
    /// and an animator whose normal attacks (Att01-Att03) and a monster's skill (Skill01) open weapon 0 in their middle
    /// and close it (the blank clips' only events: with none, no blow would land), and whose hero's skills
    /// (SpecialSkill_01-03, with the first skill's reach) play its skill effect there instead, whose own weapon deals the
    /// skill's blow; a hero's effects throw as the first kind (Solider1), which its fever and throws go by.
    /// </summary>
    private static void FillActor(Component component)
    {
        if (!(component is Assets.Scripts.Battle.Controller.ActorPackage.Actor))
        {
            return;
        }
        component.gameObject.AddComponent<CapsuleCollider>();
        foreach (BuffRoot.Parts part in Enum.GetValues(typeof(BuffRoot.Parts)))
        {
            GameObject root = new GameObject(part.ToString());
            root.transform.parent = component.transform;
            root.AddComponent<BuffRoot>().parts = part;
        }
        foreach (Assets.Scripts.Battle.View.ActorPackage.FindRange.RangeType attack in new[] { Assets.Scripts.Battle.View.ActorPackage.FindRange.RangeType.Att01, Assets.Scripts.Battle.View.ActorPackage.FindRange.RangeType.Att02, Assets.Scripts.Battle.View.ActorPackage.FindRange.RangeType.Att03, Assets.Scripts.Battle.View.ActorPackage.FindRange.RangeType.Skill01 })
        {
            // Its attacks' and first skill's reach: a trigger around it, which the actor runs to its target till the target is in.
            GameObject reach = new GameObject(attack.ToString());
            reach.transform.parent = component.transform;
            reach.AddComponent<SphereCollider>().isTrigger = true;
            Assets.Scripts.Battle.View.ActorPackage.FindRange range = reach.AddComponent<Assets.Scripts.Battle.View.ActorPackage.FindRange>();
            range.rangeType = attack;
            range.moveType = Assets.Scripts.Battle.View.ActorPackage.FindRange.MoveType.FindToAtk;
        }
        foreach (Weapon weapon in component.GetComponent<SetWeapons>().weapons)
        {
            AddClosedReach(weapon);
        }
        if (component is Assets.Scripts.Battle.Controller.ActorPackage.Hero)
        {
            Assets.Scripts.Battle.View.Effect.EffectView effects = component.transform.Find("EffectRoot").GetComponent<Assets.Scripts.Battle.View.Effect.EffectView>();
            effects.throwType = Assets.Scripts.Battle.View.Effect.EffectView.ThrowType.Solider1;
            FillSkillEffect(effects.gbSkill1);
            // A soldier's fever ball goes with it (the self ball), so its art has no ball at the target.
            UnityEngine.Object.DestroyImmediate(effects.throwballTarget);
            effects.throwballTarget = null;
            FillThrowball(effects.throwballSelf);
        }
        AnimatorOverrideController controller = new AnimatorOverrideController();
        foreach (string attack in new[] { "Att01", "Att02", "Att03", "Skill01", "SpecialSkill_01", "SpecialSkill_02", "SpecialSkill_03" })
        {
            AnimationClip clip = attack.StartsWith("SpecialSkill") ? new AnimationClip { length = 1f } : SwingClip();
            if (attack.StartsWith("SpecialSkill"))
            {
                // A hero's skill plays its skill effect, which its art names (IAnimationEvent.PlayEffectRoot).
                clip.AddEvent(new AnimationEvent { time = 0.4f, functionName = "PlayEffectRoot", stringParameter = "gbSkill1" });
            }
            controller[attack] = clip;
        }
        component.gameObject.AddComponent<Animator>().runtimeAnimatorController = controller;
        component.gameObject.AddComponent<IAnimationEvent>();
    }

    /// <summary>
    /// A blank hero's skill effect (EffectView.gbSkill1, a prefab that the battle's effects pool copies and shows, so
    /// hidden itself) has what its art gives a skill's blow: an animated part (Ani) whose one state opens the skill's
    /// weapon, a closed trigger in front of it, in its middle, then ends (End), where the pool puts the effect away.
    /// </summary>
    private static void FillSkillEffect(GameObject effect)
    {
        effect.SetActive(false);
        GameObject ani = new GameObject("Ani");
        ani.transform.parent = effect.transform;
        GameObject weaponObject = new GameObject("weapon");
        weaponObject.transform.parent = ani.transform;
        Weapon weapon = weaponObject.AddComponent<Weapon>();
        weapon.weaponType = Weapon.WeaponType.SkillWeapon;
        AddClosedReach(weapon);
        ani.AddComponent<SetWeapons>().weapons = new[] { weapon };
        AnimatorOverrideController controller = new AnimatorOverrideController();
        controller["Skill"] = SwingClip();
        controller.AddTransition("Skill", "End", null);
        ani.AddComponent<Animator>().runtimeAnimatorController = controller;
    }

    /// <summary>
    /// A blank hero's fever ball (EffectView.throwballSelf, which its effects copy and show while the fever drains) has
    /// what its art gives the fever's blows: a thrown weapon whose open trigger reaches the foes around the ball, and
    /// strikes those still inside again each half second.
    /// </summary>
    private static void FillThrowball(GameObject ball)
    {
        Weapon weapon = ball.AddComponent<Weapon>();
        weapon.weaponType = Weapon.WeaponType.ThrownWeapon;
        weapon.closeColiderTime = 0.5f;
        ball.AddComponent<SphereCollider>().isTrigger = true;
        ball.AddComponent<SetWeapons>().weapons = new[] { weapon };
    }

    /// <summary>A weapon's reach: a closed trigger in front of it, which its swing opens.</summary>
    private static void AddClosedReach(Weapon weapon)
    {
        BoxCollider reach = weapon.gameObject.AddComponent<BoxCollider>();
        reach.center = Vector3.forward * 0.5f;
        reach.isTrigger = true;
        reach.enabled = false;
    }

    /// <summary>A blank swing: its clip opens the weapons in its middle and closes them.</summary>
    private static AnimationClip SwingClip()
    {
        AnimationClip clip = new AnimationClip { length = 1f };
        clip.AddEvent(new AnimationEvent { time = 0.4f, functionName = "OpenWeaopnColider" });
        clip.AddEvent(new AnimationEvent { time = 0.6f, functionName = "CloseWeaopnColider" });
        return clip;
    }

    /// <summary>
    /// Not the battle's flying and shooting effects: their fields name other effect prefabs, which the code pools; nor
    /// its actors and their parts: a field for one (a skill button's hero, a throw's actor view and move) holds the
    /// actor the battle makes, or the parts it adds as it wakes, empty until then.
    /// </summary>
    private static bool IsBlankable(Type type)
    {
        return type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.Namespace != typeof(Assets.Scripts.Battle.View.Effect.FlyPackage.FlyItem).Namespace
            && !typeof(Assets.Scripts.Battle.Controller.ActorPackage.Actor).IsAssignableFrom(type) && !typeof(Assets.Scripts.Battle.View.ActorPackage.ActorView).IsAssignableFrom(type)
            && type != typeof(Assets.Scripts.Battle.Controller.ActorPackage.ActorMove));
    }

    /// <summary>A blank child of that name: the game object, or its component of that type filled, woken once filled.</summary>
    private static UnityEngine.Object CreateBlank(string name, Type type, Transform parent, int depth, string[] scripts = null)
    {
        Transform at = name.Contains('/') ? parent.Find(System.IO.Path.GetDirectoryName(name)) : parent;
        // A slot that two lists of a script name alike is one object carrying both lists' scripts (a WP ticket's row: its data and its use button).
        Transform named = scripts == null ? null : at.Cast<Transform>().FirstOrDefault(x => x.name == System.IO.Path.GetFileName(name));
        GameObject child = named != null ? named.gameObject : new GameObject(System.IO.Path.GetFileName(name));
        child.SetActive(false);
        child.transform.parent = at;
        UnityEngine.Object blank = child;
        if (type == typeof(Transform))
        {
            blank = child.transform;
        }
        else if (scripts != null)
        {
            // A prefab that the code clones (a list's row, a map's grid) carries the scripts it gets from it, and stays
            // unawakened among the placeholders; a pane carries the script its view's field takes, hidden till shown; so
            // does a page that the view's code shows (Name=Script, e.g. ArenaSystem.RivalList), a part of the view's
            // prefab whose script is filled as the view's own.
            bool page = scripts.Any(x => x.Contains('='));
            if (type == typeof(GameObject) && !page)
            {
                child.transform.parent = placeholderRoot.transform;
                child.SetActive(true);
            }
            foreach (Type script in ScriptTypes(scripts.Select(x => x.Split('=').Last()).ToArray()))
            {
                FillFields(child.AddComponent(script), page ? depth : depth + 1);
            }
            return type == typeof(GameObject) ? blank : child.GetComponent(type);
        }
        else if (type != typeof(GameObject))
        {
            Component childComponent = child.AddComponent(type);
            FillFields(childComponent, depth + 1);
            blank = childComponent;
        }
        // A window a prefab holds is closed till its Open shows it.
        child.SetActive(!typeof(FrontView).IsAssignableFrom(type));
        return blank;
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
