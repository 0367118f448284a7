/*
 * Extension helpers for Unity objects: they compare a layer by name, find a component on an object
 * or its ancestors, search or change descendants, create an empty child and build a
 * slash-separated hierarchy path. The descendant helpers use GetComponentsInChildren, which
 * includes the object itself.
 */
using System.Linq;
using UnityEngine;

public static class GameObjectExtensions
{
	public static bool CompareLayer(this GameObject go, string layerName)
	{
		// NameToLayer gives -1 for an unknown name, and no layer equals -1, so such a name gives
		// false.
		return go.layer == LayerMask.NameToLayer(layerName);
	}

	public static T GetComponentUpwards<T>(this GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		// Climbs one parent per pass until T is found or the root is passed; if none has it, an
		// error is logged and null returned.
		while (component == null)
		{
			Transform parent = go.transform.parent;
			if (parent == null) break;

			go = parent.gameObject;
			component = go.GetComponent<T>();
		}

		if (component == null)
		{
			Debug.LogError(string.Format("{0} cann't be found.", typeof(T).Name));
		}
		return component;
	}
    
    public static GameObject[] FindGameObjects(this Transform transform, string name) {
        return (from x in transform.GetComponentsInChildren<Transform>(true) where x.name.Equals(name) select x.gameObject).ToArray<GameObject>();
    }
    
    public static void SetLayerRecursively(this GameObject go, int layer)
	{
		Transform[] trans = go.GetComponentsInChildren<Transform>(true);

		foreach (Transform t in trans)
		{
			t.gameObject.layer = layer;
		}
	}

    public static void RemoveRecursively<T>(this GameObject go) where T : Component
	{
		// Without the true argument, components on inactive objects are skipped; DestroyImmediate
		// removes the rest at once.
		T[] components = go.GetComponentsInChildren<T>();
		for (int i = 0; i < components.Length; i++)
		{
			Object.DestroyImmediate(components[i]);
		}

	}
    public static GameObject FindInChildren(this GameObject go, string name)
	{
		// Only active objects are searched, and the first name match in hierarchy order wins;
		// FindInChildrenTrue also searches inactive ones.
		Transform found = go.GetComponentsInChildren<Transform>().FirstOrDefault<Transform>(x => x.name.Equals(name));
		return (found == null) ? null : found.gameObject;
	}

    public static GameObject FindInChildrenTrue(this GameObject go, string name)
	{
		Transform found = go.GetComponentsInChildren<Transform>(true).FirstOrDefault<Transform>(x => x.name.Equals(name));
		return (found == null) ? null : found.gameObject;
	}

    public static GameObject CreateEmptyChild(this GameObject go, string name)
	{
        // The nested initializer sets the transform after construction, parent first, so the zero
        // position and rotation and the unit scale are local to go.
        return new GameObject(name) 
		{
		    transform = 
		    {
                parent = go.transform,
                localPosition = Vector3.zero,
                localRotation = Quaternion.Euler(Vector3.zero),
                localScale = Vector3.one,
            }
        };
	}
    /// <summary>
    /// An instance of the prefab under parent, as CreateUtils.CreateByPrefab makes it.
    /// </summary>
    public static GameObject CreateByPrefab(this GameObject prefab, Transform parent, bool autoScale = true)
	{
		return CreateUtils.CreateByPrefab(prefab, parent, autoScale);
	}

    public static string GetHierarchyPath(this GameObject go) {
        return GetGameObjectPath(go);
    }

    public static string GetGameObjectPath(GameObject obj) {
        // Names are prepended while walking up, so child "B" under root "A" gives "/A/B".
        string path = "/" + obj.name;
        while (obj.transform.parent != null) {
            obj = obj.transform.parent.gameObject;
            path = "/" + obj.name + path;
        }
        return path;
    }
}
