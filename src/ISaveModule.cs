using Util.Collections;

/// <summary>
/// Contract for an in-memory keyed cache with expiry and named groups.
/// </summary>
public interface ISaveModule
{
    ISafeCache Group(string groupName);

    /// <summary>
    /// 存取物件
    /// </summary>
    /// <param name="arg">參數</param>
    /// <returns>key，若存取失敗則返回null</returns>
    string Put(object arg);

    /// <summary>
    /// 存取物件
    /// </summary>
    /// <param name="key">key，不可為null，使用相同的key會覆蓋舊資料</param>
    /// <param name="arg">參數</param>
    /// <returns>key，若存取失敗則返回null</returns>
    string Put(string key, object arg);

    /// <summary>
    /// 取得物件，若超過 TimeToLive 時間後，會自動移除
    /// </summary>
    /// <param name="key">key，若為null則返回null</param>
    /// <param name="isRemove">是否要自動移除，若為true，必須展延或取值後，才不會被删除，若為false，除非外界主動刪除，否則將長期保存</param>
    /// <returns>物件，若不存在則返回null</returns>
    object Get(string key, bool isRemove = true);

    /// <summary>
    /// 移除群組(關閉切換場景時，解决非正常記憶體回收)
    /// </summary>
    /// <param name="groupName"></param>
    void RemoveGroup(string groupName);
}
