using System;

/// <summary>
/// Contract for server-synced time and global pause.
/// </summary>
public interface ITimeModule {
    #region 屬性

    SWP_TimeGroupController groupController { get; }
    bool IsGlobalPaused { get; }
    DateTime Now { get; }

    #endregion

    #region 功能

    /// <summary>
    /// UnixTime 轉 DateTime
    /// </summary>
    /// <param name="value">18位數的UnixTime</param>
    /// <returns></returns>
    DateTime ConvertToLocalTime(long value);

    /// <summary>
    /// DateTime 轉 UnixTime
    /// </summary>
    /// <param name="dt"></param>
    /// <returns></returns>
    long ConvertToServerTime(DateTime dt);

    /// <summary>
    /// 計算目前時間距離指定伺服器時間之TimeSpan
    /// </summary>
    /// <param name="value">18位數的UnixTime</param>
    /// <returns></returns>
    TimeSpan GetDistance(long value);

    /// <summary>
    /// 用伺服器時間當作基準時間
    /// </summary>
    /// <param name="value">18位數的UnixTime</param>
    void SetServerTime(long value);

    /// <summary>
    /// 透過GlobalTimeService暫停計時
    /// </summary>
    void PauseGlobalTime();

    /// <summary>
    /// 透過GlobalTimeService恢復計時
    /// </summary>
    void ResumeGlobalTime();

    #endregion
}
