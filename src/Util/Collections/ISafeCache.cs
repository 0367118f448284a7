namespace Util.Collections
{
    /// <summary>
    /// Object cache of one save group: Put returns the key, Get removes the entry unless told not to.
    /// </summary>
    public interface ISafeCache
    {
        void Clear();

        object Get(string key, bool isRemove = true);

        string Put(object arg);

        string Put(string key, object arg);

        void Remove(string key);
    }
}
