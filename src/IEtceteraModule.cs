using System;

/// <summary>
/// In-game web view.
/// </summary>
public interface IEtceteraModule
{
    /// <summary>
    /// 显示web page
    /// </summary>
    /// <returns></returns>
    bool ShowWebPage(string url, int x, int y, int width, int height, Action closeCallback);

    /// <summary>
    /// 显示web page
    /// 以panel为中心显示显示web view
    /// </summary>
    /// <param name="url"></param>
    /// <param name="panel"></param>
    /// <returns></returns>
    bool ShowWebPage(string url, UnityEngine.GameObject panel, Action closeCallback, UnityEngine.Camera useCamera = null);

    /// <summary>
    /// Closes the web view.
    /// </summary>
    void CloseWebPage();
}
