using System;
using UnityEngine;

/// <summary>
/// 伺服器清單資訊
/// </summary>
public class ServerInfo
{
    /// <summary>
    /// Platform 種別
    /// android : 0
    /// ios : 1
    /// mycard : 2
    /// </summary>
    public VersionInfo.Platform platform;

    /// <summary>
    /// type 類別
    /// development = 0 開會
    /// staging Android Ios MyCard = 1 教育訓練
    /// release Android Ios MyCard = 2 上線
    /// MyCard = 3 埔本
    /// </summary>
    public VersionInfo.Type type;

    /// <summary>
    /// 伺服器 id
    /// </summary>
    public string id;

    /// <summary>
    /// 伺服器名稱
    /// </summary>
    public string title;

    /// <summary>
    /// Ip
    /// </summary>
    public string ip;

    /// <summary>
    /// Port
    /// </summary>
    public int port;

    /// <summary>
    /// Compared against VersionInfo.Status.Normal to decide whether the server is listed or picked.
    /// </summary>
    public VersionInfo.Status status;

    /// <summary>
    /// 是否為推薦伺服器 (有很多推薦時) 最大伺服器為新的
    /// </summary>
    public bool recommend;

    /// <summary>
    /// status對應到的文字顯示
    /// </summary>
    public string status_text;

    /// <summary>
    /// 伺服器順位 (會被DB檔覆蓋)
    /// </summary>
    public int rank;

    /// <summary>
    /// 伺服器是否為維護中
    /// </summary>
    public bool maintaining;
}
