using UnityEngine;

/// <summary>
/// Base of the views that show the object a UISaveData holds: SetData stores the object and calls
/// UpdateData, which the view overrides to draw it (ClearData when there is nothing to show).
/// </summary>
public class UIGetSaveData : MonoBehaviour
{
    private UISaveData cachedSaveDataCom;

    /// <summary>
    /// The object this view shows.
    /// </summary>
    protected object saveObj;

    /// <summary>
    /// The UISaveData on the same GameObject, or null if there is none.
    /// </summary>
    protected UISaveData saveDataCom
    {
        get
        {
            if (cachedSaveDataCom == null)
            {
                // Only one the object carries: a view given its object by SetData carries none.
                UISaveData[] found = GetComponents<UISaveData>();
                cachedSaveDataCom = found.Length > 0 ? found[0] : null;
            }
            return cachedSaveDataCom;
        }
    }

    public void SetData(object data)
    {
        saveObj = data;
        UpdateData();
    }

    public T GetData<T>()
    {
        object data = saveObj;
        if (data == null && saveDataCom != null)
        {
            data = saveDataCom.GetData();
        }

        if (data is T)
        {
            return (T)data;
        }
        return default(T);
    }

    public virtual void UpdateData()
    {
    }

    public virtual void ClearData()
    {
    }
}
