using UnityEngine;

/// <summary>
/// Holds one data object for a UI element (a list cell, an icon, a button), so the handlers of that
/// element can read back what it shows. Setting the data refreshes the UIGetSaveData views on the
/// same GameObject.
/// </summary>
public class UISaveData : MonoBehaviour
{
    /// <summary>
    /// The stored object; click handlers bind to it by this name.
    /// </summary>
    public object setObject;

    public void SetData(object data)
    {
        setObject = data;

        UIGetSaveData[] views = GetComponents<UIGetSaveData>();
        for (int i = 0; i < views.Length; i++)
        {
            views[i].SetData(data);
        }
    }

    public object GetData()
    {
        return setObject;
    }

    /// <summary>
    /// The stored object as T, or T's default when nothing of that type is stored.
    /// </summary>
    public T GetData<T>()
    {
        if (setObject is T)
        {
            return (T)setObject;
        }
        return default(T);
    }

    public bool IsEmpty()
    {
        return setObject == null;
    }
}
