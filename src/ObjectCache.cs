/*
 * Stores objects by string key in a dictionary; ContainsKey, Get and Remove treat a null key as
 * absent and return false or the default.
 */
using System.Collections.Generic;

/// <summary>
/// ICache kept in a dictionary in memory.
/// </summary>
public class ObjectCache : ICache
{
    private Dictionary<string, object> items = new Dictionary<string, object>();

    public bool ContainsKey(string key)
    {
        return key != null && items.ContainsKey(key);
    }

    public object Get(string key, object defaultValue = null)
    {
        object value;
        if (key != null && items.TryGetValue(key, out value))
        {
            return value;
        }
        return defaultValue;
    }

    public void Put(string key, object value)
    {
        // Overwrites any existing entry; a null key throws from the dictionary.
        items[key] = value;
    }

    public bool Remove(string key)
    {
        return key != null && items.Remove(key);
    }

    public void Clear()
    {
        items.Clear();
    }
}
