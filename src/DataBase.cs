/*
 * Wraps a dictionary as a keyed store where merging a pair inserts it or replaces the existing
 * value, and reading a missing key yields the type's default instead of throwing.
 */
using System.Collections.Generic;

public class DataBase<Key, Value>
{
    private Dictionary<Key, Value> data = new Dictionary<Key, Value>();

    // ==================== 換行線 ====================
    public bool ContainsKey(Key key)
    {
        return data.ContainsKey(key);
    }

    // ==================== 換行線 ====================
    public List<Value> list
    {
        // Each read builds a new list of the values, so changing it does not touch the store.
        get
        {
            if (data.Count <= 0)
            {
                return new List<Value>();
            }
            return new List<Value>(data.Values);
        }
    }

    // ==================== 換行線 ====================
    public Value GetValueByKey(Key key)
    {
        if (data.ContainsKey(key))
        {
            return data[key];
        }
        // This is null for reference types and 0 for numbers, so a stored default value looks the
        // same as a missing key.
        return default(Value);
    }

    // ==================== 換行線 ====================
    public void MergeList(List<Key> keyList, List<Value> valueList)
    {
        // Null or unequal lists are logged and nothing is merged; otherwise pairs merge in order,
        // so a key repeated later in keyList wins.
        if (keyList == null || valueList == null)
        {
            UnityEngine.Debug.LogError("傳入的資料為空值！");
            return;
        }
        if (keyList.Count != valueList.Count)
        {
            UnityEngine.Debug.LogError("傳入的鍵值與欄位值長度不一！");
            return;
        }
        for (int i = 0; i < keyList.Count; i++)
        {
            Merge(keyList[i], valueList[i]);
        }
    }

    // ==================== 換行線 ====================
    public void Merge(Key key, Value value)
    {
        // Null keys or values are logged and skipped; for a non-nullable value type the null check
        // never matches.
        if (key == null || value == null)
        {
            UnityEngine.Debug.LogError("傳入的資料為空值！");
            return;
        }
        if (data.ContainsKey(key))
        {
            data[key] = value;
        }
        else
        {
            data.Add(key, value);
        }
    }
}
