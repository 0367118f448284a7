/*
 * Instantiates a prefab under a parent at a given local position and rotation, and returns either
 * the new GameObject or one of its components. The shorter overloads pass Vector3.zero for the
 * missing position and angles and forward to the full ones. Every path goes through SetParent,
 * which forces local scale to one, so an autoScale of false puts the prefab's own scale back
 * afterwards. A null prefab yields null and creates nothing.
 */
using UnityEngine;

public class CreateUtils : MonoBehaviour
{
	public static GameObject CreateByPrefab(GameObject prefab, Transform parent, bool autoScale = true)
	{
		return CreateByPrefab(prefab, parent, Vector3.zero, Vector3.zero, autoScale);
	}
	
	public static GameObject CreateByPrefab(GameObject prefab, Transform parent, Vector3 localPosition, bool autoScale = true)
	{
		return CreateByPrefab(prefab, parent, localPosition, Vector3.zero, autoScale);
	}
	
	public static GameObject CreateByPrefab(GameObject prefab, Transform parent, Vector3 localPosition, Vector3 eulerAngles, bool autoScale = true)
	{
		if(prefab == null) 
		{
			return null;
		}
		GameObject go = Instantiate(prefab);
		// Instantiate adds "(Clone)" to the copy's name, and removing it leaves the prefab's name.
		go.name = go.name.Replace("(Clone)", string.Empty);
		SetParent(go.transform, parent, localPosition, eulerAngles);
		if(!autoScale)
		{
			go.transform.transform.localScale = prefab.transform.localScale;
		}
		return go;
	}
	
	public static T CreateByPrefab<T>(GameObject prefab, Transform parent, bool autoScale = true) where T : Component
	{
		return CreateByPrefab<T>(prefab, parent, Vector3.zero, autoScale);
	}
	
	public static T CreateByPrefab<T>(GameObject prefab, Transform parent, Vector3 localPosition, bool autoScale = true) where T : Component
	{
		return CreateByPrefab<T>(prefab, parent, localPosition, Vector3.zero, autoScale);
	}
	
	public static T CreateByPrefab<T>(GameObject prefab, Transform parent, Vector3 localPosition, Vector3 eulerAngles, bool autoScale = true) where T : Component
	{
		if(prefab == null) 
		{
			return null;
		}
		GameObject go = Instantiate(prefab);
		go.name = go.name.Replace("(Clone)", string.Empty);
		SetParent(go.transform, parent, localPosition, eulerAngles);
		if(!autoScale)
		{
			go.transform.transform.localScale = prefab.transform.localScale;
		}
		// An instance without T is destroyed and null is returned, so callers get either a
		// matching component or nothing.
		T component = go.GetComponent<T>();
		if(component == null)
		{
			Destroy(go);
			return null;
		}
		else
		{
			return component;
		}
	}
	
	// ------------- Utils ------------
	
	public static void SetParent(Transform target, Transform parent, Vector3 localPosition)
	{
		SetParent(target, parent, localPosition, Vector3.zero);
	}
	
	public static void SetParent(Transform target, Transform parent, Vector3 localPosition, Vector3 eulerAngles)
	{
		// The parent is set first so the local rotation and position written next are relative to
		// it.
		target.parent = parent;
		target.transform.localScale = Vector3.one;
		target.transform.localRotation = Quaternion.Euler(eulerAngles);
		target.transform.localPosition = localPosition;
	}
}
