using System.Collections.Generic;
using Util.Collections;

/// <summary>
/// Keeps objects in memory between views, in named groups. Put and Get without a group use the
/// default group.
/// </summary>
public class SaveModule : TeldatiaModule, ISaveModule
{
    private const string DefaultGroupName = "";

    private Dictionary<string, ISafeCache> groups = new Dictionary<string, ISafeCache>();

    /// <summary>Returns the group, creating it on first use.</summary>
    public ISafeCache Group(string groupName)
    {
        ISafeCache group;
        if (!groups.TryGetValue(groupName, out group))
        {
            group = new SafeCache();
            groups.Add(groupName, group);
        }
        return group;
    }

    public string Put(object arg)
    {
        if (arg == null)
        {
            return null;
        }
        return Group(DefaultGroupName).Put(arg);
    }

    public string Put(string key, object arg)
    {
        if (key == null)
        {
            return null;
        }
        return Group(DefaultGroupName).Put(key, arg);
    }

    public object Get(string key, bool isRemove = true)
    {
        if (key == null)
        {
            return null;
        }
        return Group(DefaultGroupName).Get(key, isRemove);
    }

    public void RemoveGroup(string groupName)
    {
        ISafeCache group;
        if (groups.TryGetValue(groupName, out group))
        {
            group.Clear();
            groups.Remove(groupName);
        }
    }
}
