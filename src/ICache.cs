/// <summary>
/// String-keyed cache contract, where Get takes a default value that is null unless the caller
/// passes one.
/// </summary>
public interface ICache
{
    bool ContainsKey(string key);

    object Get(string key, object defaultValue = null);

    void Put(string key, object value);

    bool Remove(string key);

    void Clear();
}
