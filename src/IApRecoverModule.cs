using System;

/// <summary>
/// Stamina (AP) recovery. It tracks time from the last AP gain given by the server.
/// </summary>
public interface IApRecoverModule
{
    /// <summary>
    /// 提供界面进行监听，进行相应的文本更新
    /// </summary>
    ApRecoveryHandler apRecoveryHandler { get; set; }

    /// <summary>
    /// 设定上次加AP的时间（通过Login接口获得）
    /// </summary>
    /// <param name="serverTime"></param>
    void SetLastAddApTime(long serverTime);

    /// <summary>
    /// 返回当前AP上限满的时候的时间
    /// （这两个接口允许得到一个（未满上限则提供满上限的时间；否则提供理论上满的时间，即负数
    /// </summary>
    /// <returns></returns>
    DateTime GetMaxApDateTime();
    
    /// <summary>
    /// 返回AP当前缺少的数量
    /// </summary>
    int remaining { get; }

    /// <summary>
    /// 强制 中断 AddAp协程
    /// </summary>
    void StopAddAp();
}
