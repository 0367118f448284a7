/*
 * Wraps an ObjectCache behind string keys; Get removes the entry after reading unless isRemove is
 * false, so by default each stored object is taken once.
 */
using System.Collections.Generic;
using System.Runtime;

namespace Util.Collections
{
    /// <summary>
    /// 对象缓存
    /// </summary>
	public class SafeCache : ISafeCache
    {
        private ICache cache = new ObjectCache();

        public void Clear()
        {
            cache.Clear();
        }

        public object Get(string key, bool isRemove = true)
        {
            // The value is read before removal so it can still be returned.
            object value = cache.Get(key, null);
            if (isRemove) { cache.Remove(key); }
            return value;
        }

        public string Put(object arg)
        {
            // Objects with equal hash codes receive the same key.
            string key = arg.GetHashCode().ToString();
            return Put(key, arg);
        }

        public string Put(string key, object arg)
        {
            cache.Put(key, arg);
            return key;
        }

        public void Remove(string key)
        {
            cache.Remove(key);
        }
    }
}
